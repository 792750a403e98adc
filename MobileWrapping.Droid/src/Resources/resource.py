#!/usr/bin/env python3
"""Makes the Resource class from Debian's aapt: the resource files go to aapt under the lower-case
names it requires, and R's ids come back under the names the files have.
Usage: resource.py RESOURCES_DIR MANIFEST OUTPUT_CS NAMESPACE"""
import os, re, shutil, subprocess, sys, tempfile

src, manifest, out, namespace = sys.argv[1:5]
names = {}
with tempfile.TemporaryDirectory() as tmp:
    for folder in [f for f in os.listdir(src) if os.path.isdir(os.path.join(src, f))]:
        os.makedirs(os.path.join(tmp, "res", folder))
        for name in os.listdir(os.path.join(src, folder)):
            names[name.split(".")[0].lower()] = name.split(".")[0]
            shutil.copy(os.path.join(src, folder, name), os.path.join(tmp, "res", folder, name.lower()))
    subprocess.run(["aapt", "package", "-f", "-m", "-J", tmp, "-M", manifest, "-S", os.path.join(tmp, "res"),
                    "-I", "/usr/share/android-framework-res/framework-res.apk"], check=True)
    r_java = next(os.path.join(d, f) for d, _, fs in os.walk(tmp) for f in fs if f == "R.java")
    r = open(r_java).read()

lines = ["// Made by Resources/resource.py from the R class that aapt makes.", "namespace " + namespace, "{",
         "    public partial class Resource", "    {"]
for kind, body in re.findall(r"public static final class (\w+) \{(.*?)\n    \}", r, re.S):
    fields = re.findall(r"public static final int (\w+)=(0x[0-9a-f]+);", body)
    if fields:
        lines += ["        public static class " + kind.capitalize(), "        {"]
        lines += ["            public const int %s = %s;" % (names.get(n, n), v) for n, v in fields]
        lines += ["        }"]
lines += ["    }", "}", ""]
open(out, "w").write("\n".join(lines))

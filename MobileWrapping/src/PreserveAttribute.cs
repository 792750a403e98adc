/*
 * Marker attribute for any target; AllMembers and Conditional are public fields settable by
 * constructor or named argument, as InAppPaymentPurchaseComparer does with AllMembers = true.
 */
using System;
using System.ComponentModel;

namespace MobileWrapping
{
    [AttributeUsage(AttributeTargets.All)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
        public bool Conditional;

        public PreserveAttribute(bool allMembers, bool conditional)
        {
            AllMembers = allMembers;
            Conditional = conditional;
        }

        public PreserveAttribute()
        {
        }
    }
}

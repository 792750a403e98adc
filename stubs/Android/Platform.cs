// Stand-in for Xamarin.Forms.Platform.Android and AndroidX.AppCompat: the activity that hosts a
// Forms Application, the renderers that [assembly: ExportRenderer] registers, and the rendering of a
// page or popup into the window: registered renderers for the elements that have one, the Forms
// elements themselves for the rest.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Android.Content;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using NativeView = Android.Views.View;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Android.App.Activity { }
}

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    using Xamarin.Forms.Platform.Android.AppCompat;

    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }
        NativeView View { get; }
        void SetElement(VisualElement element);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }
        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public abstract class ViewRenderer<TView, TNativeView> : global::Android.Views.ViewGroup, IVisualElementRenderer
        where TView : View where TNativeView : NativeView
    {
        protected ViewRenderer(Context context) : base(context) { }
        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }
        VisualElement IVisualElementRenderer.Element => Element;
        NativeView IVisualElementRenderer.View => this;

        public void SetElement(VisualElement element)
        {
            var old = Element;
            // An element of another type throws InvalidCastException here, where Forms throws
            // ArgumentException.
            Element = (TView)element;
            OnElementChanged(new ElementChangedEventArgs<TView>(old, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e) { }

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null)
                RemoveView(Control);
            Control = control;
            AddView(control);
        }
    }

    /// <summary>Holds an element that no renderer is registered for, and renders its children.</summary>
    class ElementView : global::Android.Views.ViewGroup, IVisualElementRenderer
    {
        public ElementView(Context context) : base(context) { }
        public VisualElement Element { get; private set; }
        public NativeView View => this;

        public void SetElement(VisualElement element)
        {
            Element = element;
            // Children are rendered once, when the element is set; Forms also adds and removes
            // child renderers as children change later.
            foreach (var child in ((IElementController)element).LogicalChildren)
                if (child is VisualElement visual)
                    AddView(Platform.CreateRendererWithContext(visual, Context).View);
        }
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    public static class Platform
    {
        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            var type = Registrar.Registered.GetHandlerTypeForObject(element);
            // Forms registers renderers for its own elements and falls back to a DefaultRenderer;
            // here only types registered through ExportRenderer get a renderer, and every other
            // element gets an ElementView.
            var renderer = type != null ? (IVisualElementRenderer)Activator.CreateInstance(type, context) : new ElementView(context);
            renderer.SetElement(element);
            return renderer;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    using Xamarin.Forms.Platform.Android.AppCompat;

    public class FormsAppCompatActivity : AndroidX.AppCompat.App.AppCompatActivity
    {
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        Application application;
        NativeView pageView;
        bool started, paused;

        protected void LoadApplication(Application application)
        {
            this.application = application;
            application.PropertyChanged += OnApplicationPropertyChanged;
            ShowMainPage();
        }

        void OnApplicationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage))
                ShowMainPage();
        }

        void ShowMainPage()
        {
            if (pageView != null)
                Window.DecorView.RemoveView(pageView);
            pageView = Platform.CreateRendererWithContext(application.MainPage, this).View;
            Window.DecorView.AddView(pageView, 0);
            application.MainPage.SendAppearing();
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (application != null && !started)
            {
                started = true;
                application.SendStart();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (application != null && paused)
                application.SendResume();
            paused = false;
        }

        protected override void OnPause()
        {
            paused = true;
            application?.SendSleep();
            base.OnPause();
        }

        /// <summary>The back key goes to the page; the activity finishes when the page does not take it.</summary>
        public override void OnBackPressed()
        {
            if (application?.MainPage?.SendBackButtonPressed() == true)
                return;
            base.OnBackPressed();
        }
    }
}

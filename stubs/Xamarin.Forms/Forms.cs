// Stand-in for Xamarin.Forms: only the types and members that PhoneSpeedImprover's code and XAML use.
// Nothing is drawn: a value that only affects drawing is stored as it is given, with no effect.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public class Element
    {
        public Element Parent { get; set; }
        public ResourceDictionary Resources { get; set; }

        // Loads the XAML of this class, embedded in its assembly, onto this object.
        protected void InitializeComponent() => Xaml.XamlLoader.Load(this);

        // The elements inside this one, each before its own, as the host walks them.
        public IEnumerable<Element> Descendants()
        {
            var content = GetType().GetProperty("Content")?.GetValue(this) ?? GetType().GetProperty("Children")?.GetValue(this);
            var children = content as IEnumerable<Element> ?? (content is Element element ? new[] { element } : new Element[0]);
            return children.SelectMany(child => child.Descendants().Prepend(child));
        }
    }

    public class Application : Element
    {
        public Application() => Current = this;

        public static Application Current { get; private set; }
        public Page MainPage { get; set; }

        protected virtual void OnStart() { }
        protected virtual void OnSleep() { }
        protected virtual void OnResume() { }
    }

    public class Page : Element
    {
        // The host shows an alert (title, message, accept, cancel) and answers true for accept.
        public static Func<string, string, string, string, bool> OnAlert;

        public string Title { get; set; }
        public List<ToolbarItem> ToolbarItems { get; } = new List<ToolbarItem>();
        /// <summary>
        /// Null when the page's Parent is not a navigation page, for example the menu page; in
        /// Xamarin.Forms a page's Navigation is never null.
        /// </summary>
        public INavigation Navigation => Parent as INavigation;

        public Task DisplayAlert(string title, string message, string cancel) => DisplayAlert(title, message, null, cancel);

        /// <summary>
        /// Answered at once by the static OnAlert hook, which throws if unset, whereas
        /// Xamarin.Forms shows a dialog and completes the task only when the user taps.
        /// </summary>
        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel) => Task.FromResult(OnAlert(title, message, accept, cancel));
    }

    public class ContentPage : Page
    {
        public View Content { get; set; }
    }

    public interface INavigation
    {
        Task PushAsync(Page page);
    }

    public class NavigationPage : Page, INavigation
    {
        readonly Stack<Page> stack = new Stack<Page>();

        public NavigationPage(Page root) => PushAsync(root);

        public Page CurrentPage => stack.Peek();

        public Task PushAsync(Page page)
        {
            page.Parent = this;
            stack.Push(page);
            return Task.CompletedTask;
        }
    }

    public class MasterDetailPage : Page
    {
        /// <summary>
        /// A plain property here, while Xamarin.Forms throws if a Master page without a Title is
        /// assigned.
        /// </summary>
        public Page Master { get; set; }
        public Page Detail { get; set; }
        public bool IsPresented { get; set; }
    }

    public class ToolbarItem : Element
    {
        public event EventHandler Clicked;
        public string Text { get; set; }

        public void Activate() => Clicked?.Invoke(this, EventArgs.Empty);
    }

    public class View : Element
    {
        public bool IsEnabled { get; set; } = true;
        public double Scale { get; set; } = 1;
        public object BackgroundColor { get; set; }
        public object HeightRequest { get; set; }
        public object WidthRequest { get; set; }
        public object Margin { get; set; }
        public object HorizontalOptions { get; set; }
        public object VerticalOptions { get; set; }
        internal object Row { get; set; }

        /// <summary>
        /// Sets Scale at once, ignores length and returns true, which Xamarin.Forms returns only
        /// when the animation was cancelled.
        /// </summary>
        public Task<bool> ScaleTo(double scale, uint length = 250)
        {
            Scale = scale;
            return Task.FromResult(true);
        }
    }

    public class Layout : View
    {
        public object Padding { get; set; }
        public List<View> Children { get; } = new List<View>();
    }

    public class StackLayout : Layout
    {
        public object Orientation { get; set; }
        public object Spacing { get; set; }
    }

    public class Grid : Layout
    {
        public List<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();

        public static void SetRow(View view, object row) => view.Row = row;
    }

    public class RowDefinition
    {
        public object Height { get; set; }
    }

    public class ContentView : View
    {
        public View Content { get; set; }
    }

    public class ScrollView : ContentView
    {
    }

    public class Label : View
    {
        public string Text { get; set; }
        public FormattedString FormattedText { get; set; }
        public object FontSize { get; set; }
        public object TextColor { get; set; }
        public object HorizontalTextAlignment { get; set; }
    }

    public class FormattedString
    {
        public List<Span> Spans { get; } = new List<Span>();
    }

    public class Span
    {
        public string Text { get; set; }
        public object FontAttributes { get; set; }
        public object FontSize { get; set; }
        public object ForegroundColor { get; set; }
    }

    public class Button : View
    {
        public event EventHandler Clicked;
        public string Text { get; set; }
        public object FontSize { get; set; }
        public object TextColor { get; set; }
        public object BorderColor { get; set; }
        public object BorderRadius { get; set; }
        public object CornerRadius { get; set; }

        // A tap: a disabled button does not raise Clicked.
        public void SendClicked()
        {
            if (IsEnabled)
                Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    public class Image : View
    {
        public string Source { get; set; }
    }

    /// <summary>
    /// Keeps the hex text unparsed in a class, unlike the Xamarin.Forms Color struct, whose FromHex
    /// parses it into colour channels.
    /// </summary>
    public class Color
    {
        readonly string hex;

        public Color(string hex) => this.hex = hex;

        public static Color FromHex(string hex) => new Color(hex);
    }

    public class ResourceDictionary : Dictionary<string, object>
    {
    }

    public class Style
    {
        public object TargetType { get; set; }
        public List<Setter> Setters { get; } = new List<Setter>();
    }

    public class Setter
    {
        public object Property { get; set; }
        public object Value { get; set; }
    }
}

/*
 * Drives the whole app through the stubs as a user would. Each test gets a new instance with its
 * own temporary data folder, captures all console output and records every alert while answering
 * it with the answer field. Tap finds a toolbar item or button by its visible text, and the
 * asserts read the last captured line or alert. Tests run one at a time because
 * Application.Current, the static App.appManager, Page.OnAlert, Console output and the environment
 * variable are shared by the whole process.
 */
using MarcTron.Plugin.Controls;
using PhoneSpeedImprover;
using PhoneSpeedImprover.LangResource;
using PhoneSpeedImprover.Views;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the app as the phone does, taps what the pages show and answers the alerts.
public class AppTests
{
    /// <summary>
    /// The store address the app is expected to open and share.
    /// </summary>
    const string HomeStore = "https://play.google.com/store/apps/details?id=com.example.phonespeedimprover";

    /// <summary>
    /// xUnit makes a new instance for every test, so each test starts with an empty folder and no
    /// rating flag.
    /// </summary>
    readonly string data = Directory.CreateTempSubdirectory().FullName;
    readonly StringWriter output = new StringWriter();
    readonly List<string> alerts = new List<string>();
    readonly MasterDetailPage main;
    bool answer;

    public AppTests()
    {
        // On Linux .NET takes LocalApplicationData from XDG_DATA_HOME, so the app's files land in
        // this test's folder; it must be set before App is built.
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
        // Redirected before App is built so that startup output, such as the interstitial load
        // checked in the last test, is captured.
        Console.SetOut(output);
        Page.OnAlert = (title, message, accept, cancel) =>
        {
            // A one-button alert passes a null accept, which shows as an empty field, as in
            // "title|message||Ok".
            alerts.Add($"{title}|{message}|{accept}|{cancel}");
            // answer starts false, so alerts are declined or cancelled until a test sets it.
            return answer;
        };
        main = (MasterDetailPage)new App().MainPage;
    }

    /// <summary>
    /// Read again on every use, because a menu tap replaces Detail with a new NavigationPage.
    /// </summary>
    Page Visible => ((NavigationPage)main.Detail).CurrentPage;

    string Flag => Path.Combine(data, "RateFlag.txt");

    /// <summary>
    /// Empty lines are dropped, so Last is the most recent non-empty write.
    /// </summary>
    string[] Lines => output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);

    /// <summary>
    /// Toolbar items win over buttons of the same text; otherwise the visible page is searched
    /// before the menu. First throws when nothing matches, which fails the test, and a disabled
    /// button ignores the tap.
    /// </summary>
    void Tap(string text)
    {
        var item = Visible.ToolbarItems.FirstOrDefault(t => t.Text == text);
        if (item != null)
            item.Activate();
        else
            Visible.Descendants().Concat(main.Master.Descendants()).OfType<Button>().First(b => b.Text == text).SendClicked();
    }

    /// <summary>
    /// A label with no Text is read as its spans joined, so a label with neither would throw.
    /// </summary>
    IEnumerable<string> Texts(Page page) =>
        page.Descendants().OfType<Label>().Select(l => l.Text ?? string.Concat(l.FormattedText.Spans.Select(s => s.Text)));

    [Fact]
    public void StartLoadsResourcesAndShowsHome()
    {
        Assert.IsType<MainPage>(Application.Current.MainPage);
        Assert.NotNull(App.appManager);
        // The resource must come out of App's XAML as a Color object, not as raw text.
        Assert.IsType<Color>(Application.Current.Resources["GreenSheen"]);
        Assert.IsType<MainPageView>(Visible);
        Assert.Contains(Strings.RecommandationMessage, Texts(Visible));
    }

    [Fact]
    public void MenuShowsTheChosenPageAndCloses()
    {
        Assert.Equal(new[] { Strings.HomeMenuItemTitle, Strings.AdditionalTipsMenuItemTitle, Strings.AboutAppMenuItemTitle },
            main.Master.Descendants().OfType<Button>().Select(b => b.Text));
        // Opened first so that the check below proves the menu tap closed it.
        main.IsPresented = true;
        Tap(Strings.AboutAppMenuItemTitle);
        Assert.IsType<AboutPage>(Visible);
        Assert.False(main.IsPresented);
        Tap(Strings.AdditionalTipsMenuItemTitle);
        Assert.IsType<AdditionalTipsPage>(Visible);
        Tap(Strings.HomeMenuItemTitle);
        Assert.IsType<MainPageView>(Visible);
    }

    [Fact]
    public void FreeUpMemoryAsksToRateUntilRatedThenToShare()
    {
        // Kept before tapping, so its state can be checked after the whole flow has run.
        var button = Visible.Descendants().OfType<Button>().First(b => b.Text == Strings.ClickHere);
        Tap(Strings.ClickHere);
        // Not yet rated and declined: the rate prompt is answered Later, and then the interstitial
        // is the last thing shown.
        Assert.Equal($"{Strings.Done}|{Strings.AboutAppLine2}|{Strings.RateApp}|{Strings.Later}", alerts.Last());
        Assert.Equal("interstitial shown: YOUR_INTERSTITIAL_AD_UNIT_ID", Lines.Last());
        Assert.True(button.IsEnabled);
        Assert.Equal(1.0, button.Scale);

        // Accepting the rate prompt must write the flag file and open the store.
        answer = true;
        Tap(Strings.ClickHere);
        Assert.True(File.Exists(Flag));
        Assert.Equal("browser: " + HomeStore, Lines.Last());

        // Once the flag exists, the prompt offers sharing instead, and the accepted answer shares.
        Tap(Strings.ClickHere);
        Assert.Equal($"{Strings.Done}|{Strings.RecommandationMessage}|{Strings.Share}|{Strings.Later}", alerts.Last());
        Assert.StartsWith("share: ", Lines.Last());
    }

    [Fact]
    public void RateAppMarksAsRatedAndOpensTheStore()
    {
        Tap(Strings.RateApp);
        Assert.True(App.appManager.IsRated);
        Assert.Equal("browser: " + HomeStore, Lines.Last());

        // With the flag gone, rating again from the About page must still open a store page.
        File.Delete(Flag);
        Tap(Strings.AboutAppMenuItemTitle);
        Tap(Strings.RateApp);
        Assert.True(App.appManager.IsRated);
        Assert.StartsWith("browser: https://play.google.com/store/apps/details?id=", Lines.Last());
    }

    [Fact]
    public void RateAppShowsTheErrorWhenTheFlagCannotBeWritten()
    {
        // A directory at the flag's path makes writing the flag fail, which must give exactly one
        // error alert with only Ok and must not open the browser.
        Directory.CreateDirectory(Flag);
        Tap(Strings.RateApp);
        Assert.Equal($"{Strings.AlertTitle}|{Strings.GeneralErrorMessage}||{Strings.Ok}", alerts.Single());
        Assert.DoesNotContain(Lines, l => l.StartsWith("browser: "));
    }

    [Fact]
    public void ShareSharesTheAppNameTextAndStore()
    {
        Tap(Strings.Share);
        Assert.Equal($"share: {Strings.AppName} | {Strings.AboutAppLine1} | {HomeStore}", Lines.Last());
    }

    [Fact]
    public void AdditionalTipsSharesOrShowsTheAdThenTheTips()
    {
        // Accepting the alert shares and stays on home; declining it shows the interstitial and
        // then the tips.
        answer = true;
        Tap(Strings.AdditionalTipsMenuItemTitle);
        Assert.Equal($"{Strings.AlertTitle}|{Strings.AboutAppLine1}|{Strings.Share}|{Strings.Later}", alerts.Last());
        Assert.StartsWith("share: ", Lines.Last());
        Assert.IsType<MainPageView>(Visible);

        answer = false;
        Tap(Strings.AdditionalTipsMenuItemTitle);
        Assert.StartsWith("interstitial shown: ", Lines.Last());
        Assert.IsType<AdditionalTipsPage>(Visible);
        Assert.Equal(Strings.AdditionalTipsMenuItemTitle, Visible.Title);
        Assert.Equal(new[] { Strings.Tip1, Strings.Tip2, Strings.Tip3, Strings.Tip4, Strings.Tip5, Strings.Tip6, Strings.Tip7 }, Texts(Visible));
    }

    [Fact]
    public void AboutShowsTheAppAndItsBanner()
    {
        Tap(Strings.AboutAppMenuItemTitle);
        Assert.Equal(Strings.AboutAppMenuItemTitle, Visible.Title);
        Assert.Equal(new[] { Strings.AppName + " 2.1", Strings.AboutAppLine1, Strings.AboutAppLine2 }, Texts(Visible));
        Assert.Equal("Logo.png", Visible.Descendants().OfType<Image>().Single().Source);
        Assert.Equal(Strings.RateApp, Visible.Descendants().OfType<Button>().Single().Text);
        Assert.NotEmpty(Visible.Descendants().OfType<MTAdView>().Single().AdsId);
    }

    [Fact]
    public void AdsLoadTheInterstitialAndShowTheHomeBanner()
    {
        // Single holds because building the app writes only this line.
        Assert.Equal("interstitial loaded: YOUR_INTERSTITIAL_AD_UNIT_ID", Lines.Single());
        Assert.Equal("YOUR_BANNER_AD_UNIT_ID", Visible.Descendants().OfType<MTAdView>().Single().AdsId);
    }
}

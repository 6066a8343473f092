// Stands in for the phone: gives the app its data folder, starts it, shows the visible page as text,
// taps the button, toolbar item or menu entry whose text is typed, and answers alerts from the input.
using MarcTron.Plugin.Controls;
using PhoneSpeedImprover;
using Xamarin.Forms;

Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
var main = (MasterDetailPage)new App().MainPage;
// With accept null only cancel is shown and no input is read; otherwise only typing the accept
// text exactly answers true.
Page.OnAlert = (title, message, accept, cancel) =>
{
    Console.WriteLine($"alert: {title}: {message} [{accept ?? cancel}]" + (accept == null ? "" : $" [{cancel}]"));
    return accept != null && Console.ReadLine() == accept;
};

while (true)
{
    var page = ((NavigationPage)main.Detail).CurrentPage;
    var menu = main.Master.Descendants().OfType<Button>();
    Console.WriteLine($"== {page.Title} ==   menu: {string.Join(" | ", menu.Select(b => b.Text))}");
    foreach (var item in page.ToolbarItems)
        Console.WriteLine($"toolbar: [{item.Text}]");
    foreach (var text in page.Descendants().Select(element => element switch
        {
            Label label => label.Text ?? string.Concat(label.FormattedText.Spans.Select(s => s.Text)),
            Button button => $"[{button.Text}]",
            Image image => $"image: {image.Source}",
            MTAdView banner => $"ad banner: {banner.AdsId}",
            _ => null
        }).Where(text => text != null))
        Console.WriteLine(text);

    var line = Console.ReadLine();
    if (line == null || line == "quit")
        break;
    // When texts clash, the first wins: toolbar items, then page buttons, then menu buttons.
    var taps = page.ToolbarItems.Select(t => (t.Text, Tap: (Action)t.Activate))
        .Concat(page.Descendants().Concat(menu).OfType<Button>().Select(b => (b.Text, Tap: (Action)b.SendClicked)));
    // No match gives a default tuple, whose Tap is null.
    var tap = taps.FirstOrDefault(t => t.Text == line).Tap;
    if (tap == null)
        Console.WriteLine($"nothing here is called \"{line}\"");
    else
        tap();
}

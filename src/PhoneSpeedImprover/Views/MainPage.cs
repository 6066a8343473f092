/*
 * Builds the app's root page, with a side menu holding one button per HomeMenuItem and a detail
 * area that starts on MainPageView inside a NavigationPage. A menu tap replaces Detail with a new
 * NavigationPage around a newly made page and then closes the menu, so each visit gets a new page
 * instance and an empty back stack.
 */
using System.Collections.Generic;
using PhoneSpeedImprover.LangResource;
using PhoneSpeedImprover.Models;
using Xamarin.Forms;

namespace PhoneSpeedImprover.Views
{
    public class MainPage : MasterDetailPage
    {
        public MainPage()
        {
            var menu = new StackLayout();
            var menuItems = new List<HomeMenuItem>
            {
                new HomeMenuItem { Id = MenuItemType.Home, Title = Strings.HomeMenuItemTitle },
                new HomeMenuItem { Id = MenuItemType.AdditionalTips, Title = Strings.AdditionalTipsMenuItemTitle },
                new HomeMenuItem { Id = MenuItemType.AboutApp, Title = Strings.AboutAppMenuItemTitle }
            };
            foreach (var item in menuItems)
            {
                var button = new Button { Text = item.Title };
                // The lambda captures item, and C# gives each foreach pass its own variable, so
                // each button navigates to its own Id rather than to the last one.
                button.Clicked += (sender, e) => NavigateFromMenu(item.Id);
                menu.Children.Add(button);
            }

            Master = new ContentPage { Title = Strings.AppName, Content = menu };
            Detail = new NavigationPage(new MainPageView());
        }

        void NavigateFromMenu(MenuItemType id)
        {
            Page page;
            if (id == MenuItemType.AdditionalTips)
                page = new AdditionalTipsPage();
            else if (id == MenuItemType.AboutApp)
                page = new AboutPage();
            else
                page = new MainPageView();

            Detail = new NavigationPage(page);
            IsPresented = false;
        }
    }
}

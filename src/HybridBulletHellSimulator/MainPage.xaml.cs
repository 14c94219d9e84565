/*
 * Start screen page: each time it is navigated to it starts the sbPulse storyboard, and lifting a
 * touch or left mouse button on grdStart navigates to GamePage.xaml.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using TeldeVio.MMML;
using Microsoft.Xna.Framework;
using System.IO.IsolatedStorage;
using TeldeVio.Engine;

namespace HybridBulletHellSimulator
{
    public partial class MainPage : PhoneApplicationPage
    {
        // Constructor
        public MainPage()
        {
            InitializeComponent();
            // The handler is attached after InitializeComponent because grdStart only exists once
            // the XAML has been loaded.
            this.grdStart.MouseLeftButtonUp += grdStart_MouseLeftButtonUp;
        }

        private void grdStart_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            NavigationService.Navigate(new Uri("/GamePage.xaml", UriKind.Relative));
        }


 

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            sbPulse.Begin();

            base.OnNavigatedTo(e);
        }
    }
}

/*
 * This is a prompt dialog whose tip text, button captions, acknowledge type and URL are set by the
 * caller through SetCurUIValue. Cancel, Acknowledge and the window's Closed event all fire
 * DisposeAll. Acknowledge first opens authUrl in the shell when the type is 1.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace QuietRead
{
    /// <summary>
    /// Interaction logic for ShowCertWindow.xaml
    /// </summary>
    public partial class ShowCertWindow : Window
    {
        private int ackActionType;

        private string authUrl;

        public ShowCertWindow() {
            InitializeComponent();
            // The URL stays empty until SetCurUIValue supplies one.
            authUrl = "";
        }

        public void SetCurUIValue(String dealTip, String cancelActionTitle,String ackActionTitle,int ackActionType,String authUrl) {
            txbDealTip.Text = dealTip;
            btnCancel.Content = cancelActionTitle;
            btnAck.Content = ackActionTitle;
            this.ackActionType = ackActionType;
            this.authUrl = authUrl;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            EventManager.FireDisposeAll();
        }

        private void BtnAck_Click(object sender, RoutedEventArgs e)
        {
            // Only type 1 opens authUrl. Any other value goes straight to DisposeAll, like Cancel.
            if (ackActionType == 1)
            {
                System.Diagnostics.Process.Start(authUrl);
            }
            EventManager.FireDisposeAll();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            EventManager.FireDisposeAll();
        }
    }
}

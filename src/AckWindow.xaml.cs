using System;
using System.Windows;
using System.Windows.Controls;

namespace QuietRead
{
    public partial class AckWindow : Window
    {
        bool isExit;

        public AckWindow()
        {
            InitializeComponent();
        }

        public void SetCurUIValue(string msg, String ackActionTitle, bool isExit)
        {
            this.txbDealTip.Text = msg;
            btnAck.Content = ackActionTitle;
            this.isExit = isExit;
        }

        private void BtnAck_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The button and the title bar both close the window, and the acknowledge path runs once
        /// here, so isExit closes the whole app either way.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            DoAck();
        }

        /// <summary>
        /// When isExit is set, everything is disposed once this window has closed. Close inside
        /// Closed does nothing further here.
        /// </summary>
        private void DoAck()
        {
            if (isExit)
            {
                EventManager.FireDisposeAll();
            }
            Close();
        }

    }
}

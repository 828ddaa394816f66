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
            DoAck();
        }

        /// <summary>
        /// Closing from the title bar also runs the acknowledge path, so isExit still closes the
        /// whole app.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            DoAck();
        }

        /// <summary>
        /// When isExit is set, everything is disposed before this window closes. Close inside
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

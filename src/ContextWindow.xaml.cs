/*
 * This window is a settings and actions menu. On load it ticks its checkboxes from
 * AppContext.contextSetting, where a flag value of 1 means checked. Each checkbox toggle only
 * raises an EventManager event, and the other windows act on it. Several buttons open a child
 * window at the cursor's screen position and then hide this menu. Others hand a configured URL to
 * the shell. A close request only hides the window, unless the Exit button has set isExit first.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QuietRead
{
    /// <summary>
    /// Interaction logic for ContextWindow.xaml
    /// </summary>
    public partial class ContextWindow : Window
    {
        /// <summary>
        /// While this is false, Window_Closing turns every close into a hide. Only BtnExit_Click
        /// sets it, just before its own Close call.
        /// </summary>
        private bool isExit = false;
        public ContextWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // With no saved setting, the checkboxes keep their XAML defaults. Assigning IsChecked
            // raises the Checked or Unchecked handler below when the value changes, so loading can
            // also fire the matching EventManager events.
            if (AppContext.contextSetting != null) { 
                cbShowInNotify.IsChecked = AppContext.contextSetting.IsShowInNotify == 1;
                cbShowInTaskbar.IsChecked = AppContext.contextSetting.IsShowInTaskbar == 1;
                cbShowInTop.IsChecked = AppContext.contextSetting.IsShowInTop == 1;
                cbKeepReadTextBlockVisible.IsChecked = AppContext.contextSetting.IsKeepReadTextBlockVisible == 1;
            }   
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Cancelling the close and hiding keeps this same instance alive, so it can be shown
            // again later.
            if (!isExit) {
                EventManager.FireHideContextMenu();
                e.Cancel = true;
                this.Hide();
            }

        }

        private void BtnExit_Click(object sender, RoutedEventArgs e)
        {
            // This flag must be set before Close. Otherwise Window_Closing would cancel the close
            // and only hide the window.
            this.isExit = true;
            EventManager.FireChangeSkinWindowClose();
            EventManager.FireDisposeAll();
            this.Close();
        }

        private void BtnReward_Click(object sender, RoutedEventArgs e)
        {
            // When reward data exists, a RewardWindow opens at the cursor. Otherwise the RewardUrl
            // is opened, but only when it is non-null and not blank after trimming.
            if (RewardSetting.hasData)
            {
                // Mouse.GetPosition is relative to this window. PointToScreen converts it to
                // screen coordinates, which are then used as Left and Top of the manually placed
                // window.
                System.Windows.Point p1 = Mouse.GetPosition(this);
                var p2 = PointToScreen(p1);
                var window = new RewardWindow();
                window.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
                window.Left = p2.X;
                window.Top = p2.Y;
                window.Show();
                this.Hide();
            }
            else {
                if (AppSetting.RewardUrl != null && !AppSetting.RewardUrl.Trim().isEmpty()) {
                    System.Diagnostics.Process.Start(AppSetting.RewardUrl.Trim());
                }
                
            }
        }

        private void BtnHelp_Click(object sender, RoutedEventArgs e)
        {
            // Process.Start with a URL hands it to the shell's default handler for that scheme.
            // The same pattern opens the update, purchase and feedback URLs below.
            System.Diagnostics.Process.Start(AppSetting.HelpUrl);
        }

        private void BtnCheckUpdate_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(AppSetting.UpdateAppUrl);
        }

        private void BtnReg_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(AppSetting.BuyAppUrl);
        }

        private void BtnFeedback_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(AppSetting.FeedBackUrl);
        }

        private void CbShowInTaskbar_Checked(object sender, RoutedEventArgs e)
        {
            EventManager.FireChangeSkinWindowShowInTaskbar(true);
        }

        private void CbShowInTaskbar_Unchecked(object sender, RoutedEventArgs e)
        {
            EventManager.FireChangeSkinWindowShowInTaskbar(false);
        }

        private void CbKeepReadTextBlockVisible_Unchecked(object sender, RoutedEventArgs e)
        {
            EventManager.FireKeepReadTextBlockVisible(false);
        }

        private void CbKeepReadTextBlockVisible_Checked(object sender, RoutedEventArgs e)
        {
            EventManager.FireKeepReadTextBlockVisible(true);
        }

        private void CbShowInNotify_Checked(object sender, RoutedEventArgs e)
        {
            EventManager.FireIsShowInNotify(true);
        }

        private void CbShowInNotify_Unchecked(object sender, RoutedEventArgs e)
        {
            EventManager.FireIsShowInNotify(false);
        }

        private void CbShowInTop_Checked(object sender, RoutedEventArgs e)
        {
            EventManager.FireChangeSkinWindowIsTopmost(true);
        }

        private void CbShowInTop_Unchecked(object sender, RoutedEventArgs e)
        {
            EventManager.FireChangeSkinWindowIsTopmost(false);
        }

        private void BtnSkinStyle_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Point p1 = Mouse.GetPosition(this);
            var p2 = PointToScreen(p1);
            // The screen coordinates are truncated to whole numbers before being passed to the
            // event.
            EventManager.FireChangeSkinWindowShowSetting((int)p2.X,(int)p2.Y);
            this.Hide();
        }

        private void CbOpenBook_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();

            openFileDialog.InitialDirectory = "c:\\";
            // This filter offers two choices, .txt and .ini files. FilterIndex 1 preselects the
            // .txt entry.
            openFileDialog.Filter = "txt files (*.txt)|*.txt|(*.ini)|*.ini";
            openFileDialog.FilterIndex = 1;
            openFileDialog.RestoreDirectory = true;


            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // A true result saves the book data, then fires a content reload with 0. A false
                // result only shows a message box and changes nothing.
                if (AppContext.ResetNewBook(openFileDialog.FileName))
                {
                    AppContext.SaveBookData();
                    EventManager.FireReloadContent(0);                
                }
                else {
                    MessageBox.Show("当前图书已经是最改新的状态");
                }
            }

        }

        private void CbBookDirectory_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Point p1 = Mouse.GetPosition(this);
            var p2 = PointToScreen(p1);
            var window = new BookDirectoryWindow();
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
            window.Left = p2.X;
            window.Top = p2.Y;
            window.Show();
            this.Hide();
        }

        private void CbHisReadPosition_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Point p1 = Mouse.GetPosition(this);
            var p2 = PointToScreen(p1);
            var window = new ReadPositionHisWindow();
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
            window.Left = p2.X;
            window.Top = p2.Y;
            window.Show();
            this.Hide();
        }

        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only the change to visible does anything. It fires ShowContextMenu and refreshes the
            // index box from CurBlockReadCharIndex, or writes "0" when there is no current
            // position. It also forces the window on top.
            if (this.IsVisible) {
                EventManager.FireShowContextMenu();
                if (AppContext.CurReadPosition == null)
                {
                    this.txbReadCharIndex.Text = "0";
                }
                else {
                    this.txbReadCharIndex.Text = AppContext.CurReadPosition.CurBlockReadCharIndex + "";
                }

                this.Topmost = true;
            
            }
        }

        private void BtnShortcut_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Point p1 = Mouse.GetPosition(this);
            var p2 = PointToScreen(p1);
            var window = new ShortcutWindow();
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
            window.Left = p2.X;
            window.Top = p2.Y;
            window.Show();
            this.Hide();
        }

        /// <summary>
        /// An empty box, pasted text that is not all digits and a number too long for an int do
        /// nothing.
        /// </summary>
        private void ButtonReadCharIndexReset_Click(object sender, RoutedEventArgs e)
        {
            int readCharIndex;
            // NumberStyles.None also rejects a sign and surrounding spaces. So "-5" or " 12" does
            // nothing, while "120" resets the position to index 120.
            if (int.TryParse(this.txbReadCharIndex.Text, System.Globalization.NumberStyles.None, null, out readCharIndex))
            {
                BookHelper.resetCurPositionContent(readCharIndex);
            }
        }

        private void TxbReadCharIndex_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Marking the input handled drops any typed text that contains a non-digit, such as
            // "a" or "-". Pasted text does not pass through this event; the parse in the reset
            // handler catches it instead.
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("[^0-9]+");
            e.Handled = re.IsMatch(e.Text);
        }
    }
}

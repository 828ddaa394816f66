/*
 * Lets the user edit the five reader hot keys: next sentence, previous sentence, hide, show and
 * exit. On load, every key combo box is bound to HotKeyApi.HotKeyPairList, and
 * AppContext.hotKeySetting is copied into the check boxes and combos. On save, a new HotKeySetting
 * is rebuilt from the controls. Each enabled key is checked in a fixed order, first for a clash
 * with the enabled keys before it and then with HotKeyModel.IsValid. Only when every check passes
 * is the setting passed to EventManager.FireRegHotKey; otherwise the first failure message is
 * shown.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using QuietRead.Util;

namespace QuietRead
{
    /// <summary>
    /// ShortcutWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ShortcutWindow : Window
    {
        public ShortcutWindow()
        {
            InitializeComponent();
        }
        //保存的时候
        private void SaveShorcut_Click(object sender, RoutedEventArgs e)
        {
            HotKeySetting hotKeySetting;
            string tip;
            // hotKeySetting is always filled by checkHotKeyIsValid, but is only fired when every
            // enabled key passed.
            if (checkHotKeyIsValid(out hotKeySetting, out tip))
            {
                // On a true result all five models are set, because validation only returns true
                // after the exit block has assigned its model.
                EventManager.FireRegHotKey(hotKeySetting);
                MessageBox.Show("设置保存成功！");
            }
            else
            {
                // tip holds either the conflict message of the first clashing action or whatever
                // IsValid reported for the first invalid one.
                MessageBox.Show(tip);
            }
        }
        //校验快捷键是否合法
        private bool checkHotKeyIsValid(out HotKeySetting hotKeySetting, out string tip)
        {
            // Models are built in the order next, previous, hide, show, exit, and the method stops
            // at the first failure, so every field after the failing one stays null in
            // hotKeySetting.
            hotKeySetting = new HotKeySetting();
            // Keys are the ToUniqueDesc strings of enabled hot keys accepted so far, and the
            // values are unused, so the table works as a set. Disabled keys are never added, so
            // two disabled rows may hold the same combination without a clash.
            Hashtable table = new Hashtable();
            // A check box left in the null state counts as unchecked, and Win is never offered as
            // a modifier. SelectKey is null when nothing is picked or the item isn't an EKey.
            HotKeyModel nextModel = new HotKeyModel()
            {
                Name = "JumpToNextSentence",
                Title = "跳转到下一句",
                IsSelectWin = false,
                IsUsable = NextSentence.IsChecked == null ? false : NextSentence.IsChecked.Value,
                IsSelectAlt = NextSentence_Alt.IsChecked == null ? false : NextSentence_Alt.IsChecked.Value,
                IsSelectCtrl = NextSentence_Ctrl.IsChecked == null ? false : NextSentence_Ctrl.IsChecked.Value,
                IsSelectShift = NextSentence_Shift.IsChecked == null ? false : NextSentence_Shift.IsChecked.Value,
                SelectKey = NextSentence_Key.SelectedItem as EKey
            };
            hotKeySetting.NextSentence = nextModel;
            // Only enabled keys are validated. For this first key the table is still empty, so
            // only IsValid can fail here.
            if (nextModel.IsUsable)
            {
                // The clash test runs before IsValid, so a duplicate is reported as a conflict
                // even if the combination is also invalid.
                if (table.ContainsKey(nextModel.ToUniqueDesc()))
                {
                    tip="跳转到下一句热键跟其他热键冲突，请重新设置！";
                    return false;
                }
                else
                {
                    if (!nextModel.IsValid(out tip))
                    {
                        return false;
                    }
                    // ContainsKey above ensures Add never meets a duplicate key, which Hashtable
                    // would reject with an exception.
                    table.Add(nextModel.ToUniqueDesc(), null);
                }
            }

            // Same pattern as the next-sentence block. Example: if next and previous are both
            // enabled and give the same ToUniqueDesc, this block returns false with the
            // previous-sentence conflict message, and hotKeySetting then holds only NextSentence
            // and PreSentence.
            HotKeyModel preModel = new HotKeyModel()
            {
                Name = "JumpToPreSentence",
                Title = "跳转到上一句",
                IsSelectWin = false,
                IsUsable = PreSentence.IsChecked == null ? false : PreSentence.IsChecked.Value,
                IsSelectAlt = PreSentence_Alt.IsChecked == null ? false : PreSentence_Alt.IsChecked.Value,
                IsSelectCtrl = PreSentence_Ctrl.IsChecked == null ? false : PreSentence_Ctrl.IsChecked.Value,
                IsSelectShift = PreSentence_Shift.IsChecked == null ? false : PreSentence_Shift.IsChecked.Value,
                SelectKey = PreSentence_Key.SelectedItem as EKey
            };
            hotKeySetting.PreSentence = preModel;
            if (preModel.IsUsable)
            {
                if (table.ContainsKey(preModel.ToUniqueDesc()))
                {
                    tip = "跳转到上一句热键跟其他热键冲突，请重新设置！";
                    return false;
                }
                else
                {
                    if (!preModel.IsValid(out tip))
                    {
                        return false;
                    }
                    table.Add(preModel.ToUniqueDesc(), null);
                }
            }

            // Hide is compared only against whichever of next and previous were enabled, since
            // only those are in the table yet.
            HotKeyModel hideModel = new HotKeyModel()
            {
                Name = "HideAllLine",
                Title = "影藏窗体",
                IsSelectWin = false,
                IsUsable = HideAll.IsChecked == null ? false : HideAll.IsChecked.Value,
                IsSelectAlt = HideAll_Alt.IsChecked == null ? false : HideAll_Alt.IsChecked.Value,
                IsSelectCtrl = HideAll_Ctrl.IsChecked == null ? false : HideAll_Ctrl.IsChecked.Value,
                IsSelectShift = HideAll_Shift.IsChecked == null ? false : HideAll_Shift.IsChecked.Value,
                SelectKey = HideAll_Key.SelectedItem as EKey
            };
            hotKeySetting.HideAll = hideModel;
            if (hideModel.IsUsable)
            {
                if (table.ContainsKey(hideModel.ToUniqueDesc()))
                {
                    tip = "影藏窗体热键跟其他热键冲突，请重新设置！";
                    return false;
                }
                else
                {
                    if (!hideModel.IsValid(out tip))
                    {
                        return false;
                    }
                    table.Add(hideModel.ToUniqueDesc(), null);
                }
            }

            // Show is compared against the enabled keys among next, previous and hide.
            HotKeyModel showModel = new HotKeyModel()
            {
                Name = "ShowAllLine",
                Title = "显示窗体",
                IsSelectWin = false,
                IsUsable = ShowAll.IsChecked == null ? false : ShowAll.IsChecked.Value,
                IsSelectAlt = ShowAll_Alt.IsChecked == null ? false : ShowAll_Alt.IsChecked.Value,
                IsSelectCtrl = ShowAll_Ctrl.IsChecked == null ? false : ShowAll_Ctrl.IsChecked.Value,
                IsSelectShift = ShowAll_Shift.IsChecked == null ? false : ShowAll_Shift.IsChecked.Value,
                SelectKey = ShowAll_Key.SelectedItem as EKey
            };
            hotKeySetting.ShowAll = showModel;
            if (showModel.IsUsable)
            {
                if (table.ContainsKey(showModel.ToUniqueDesc()))
                {
                    tip = "显示窗体热键跟其他热键冲突，请重新设置！";
                    return false;
                }
                else
                {
                    if (!showModel.IsValid(out tip))
                    {
                        return false;
                    }
                    table.Add(showModel.ToUniqueDesc(), null);
                }
            }

            // Exit is checked last, so its messages appear only after all enabled keys before it
            // have passed.
            HotKeyModel exitModel = new HotKeyModel()
            {
                Name = "ExitProgram",
                Title = "退出阅读器",
                IsSelectWin = false,
                IsUsable = Exit.IsChecked == null ? false : Exit.IsChecked.Value,
                IsSelectAlt = Exit_Alt.IsChecked == null ? false : Exit_Alt.IsChecked.Value,
                IsSelectCtrl = Exit_Ctrl.IsChecked == null ? false : Exit_Ctrl.IsChecked.Value,
                IsSelectShift = Exit_Shift.IsChecked == null ? false : Exit_Shift.IsChecked.Value,
                SelectKey = Exit_Key.SelectedItem as EKey
            };
            hotKeySetting.Exit = exitModel;
            if (exitModel.IsUsable)
            {
                if (table.ContainsKey(exitModel.ToUniqueDesc()))
                {
                    tip = "退出阅读器热键跟其他热键冲突，请重新设置！";
                    return false;
                }
                else
                {
                    if (!exitModel.IsValid(out tip))
                    {
                        return false;
                    }
                    table.Add(exitModel.ToUniqueDesc(), null);
                }
            }
            // With no enabled keys IsValid never runs, so this is the only assignment of tip on
            // that path; it also clears any text an earlier IsValid call left.
            tip = "";
            return true;
        }
        //获取快捷键对应的索引
        private int getSelectKeyIndex(EKey k)
        {
            // Returns the position of k within HotKeyPairList, the same list bound to every combo,
            // so the result is a valid SelectedIndex. A null k, a null list or no match gives -1,
            // and callers then leave the selection as it was.
            if (k == null)
            {
                return -1;
            }
            // A missing list yields -1 rather than throwing.
            if (HotKeyApi.HotKeyPairList != null)
            {
                int size = HotKeyApi.HotKeyPairList.Count;
                for (int i = 0; i < size; i++)
                {
                    // Matches on Value rather than on the EKey object itself, so a saved key need
                    // not be an item of this list; the first matching entry wins.
                    if (HotKeyApi.HotKeyPairList[i].Value == k.Value)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }
        //页面加载完成之后
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //初始化快捷键下拉框数据 
            NextSentence_Key.ItemsSource = HotKeyApi.HotKeyPairList;
            // ItemsSource must be set before the SelectedIndex assignments below, because
            // getSelectKeyIndex returns positions in this same list.
            PreSentence_Key.ItemsSource = HotKeyApi.HotKeyPairList;
            HideAll_Key.ItemsSource = HotKeyApi.HotKeyPairList;
            ShowAll_Key.ItemsSource = HotKeyApi.HotKeyPairList;
            Exit_Key.ItemsSource = HotKeyApi.HotKeyPairList;
            //初始化checkbox
            if (AppContext.hotKeySetting != null)
            {
                // Each block copies one saved model into its row. A missing model leaves the row
                // at its XAML defaults, and a key not found in HotKeyPairList leaves that combo's
                // selection untouched.
                if (AppContext.hotKeySetting.NextSentence != null)
                {
                    HotKeyModel next = AppContext.hotKeySetting.NextSentence;
                    NextSentence.IsChecked = next.IsUsable;
                    NextSentence_Alt.IsChecked = next.IsSelectAlt;
                    NextSentence_Ctrl.IsChecked = next.IsSelectCtrl;
                    NextSentence_Shift.IsChecked = next.IsSelectShift;
                    // Example: if the saved key's Value matches the third entry of HotKeyPairList,
                    // selectIndex is 2 and the combo shows that entry.
                    int selectIndex = getSelectKeyIndex(next.SelectKey);
                    if (selectIndex >= 0)
                    {
                        NextSentence_Key.SelectedIndex = selectIndex;
                    }
                }
                // Previous-sentence row, filled the same way as the next-sentence row.
                if (AppContext.hotKeySetting.PreSentence != null)
                {
                    HotKeyModel pre = AppContext.hotKeySetting.PreSentence;
                    PreSentence.IsChecked = pre.IsUsable;
                    PreSentence_Alt.IsChecked = pre.IsSelectAlt;
                    PreSentence_Ctrl.IsChecked = pre.IsSelectCtrl;
                    PreSentence_Shift.IsChecked = pre.IsSelectShift;
                    int selectIndex = getSelectKeyIndex(pre.SelectKey);
                    if (selectIndex >= 0)
                    {
                        PreSentence_Key.SelectedIndex = selectIndex;
                    }
                }
                // Hide row; IsUsable drives the row's enable check box, as in the other rows.
                if (AppContext.hotKeySetting.HideAll != null)
                {
                    HotKeyModel hide = AppContext.hotKeySetting.HideAll;
                    HideAll.IsChecked = hide.IsUsable;
                    HideAll_Alt.IsChecked = hide.IsSelectAlt;
                    HideAll_Ctrl.IsChecked = hide.IsSelectCtrl;
                    HideAll_Shift.IsChecked = hide.IsSelectShift;
                    int selectIndex = getSelectKeyIndex(hide.SelectKey);
                    if (selectIndex >= 0)
                    {
                        HideAll_Key.SelectedIndex = selectIndex;
                    }
                }
                // Show row, restored independently of whether the hide row had a saved model.
                if (AppContext.hotKeySetting.ShowAll != null)
                {
                    HotKeyModel show = AppContext.hotKeySetting.ShowAll;
                    ShowAll.IsChecked = show.IsUsable;
                    ShowAll_Alt.IsChecked = show.IsSelectAlt;
                    ShowAll_Ctrl.IsChecked = show.IsSelectCtrl;
                    ShowAll_Shift.IsChecked = show.IsSelectShift;
                    int selectIndex = getSelectKeyIndex(show.SelectKey);
                    if (selectIndex >= 0)
                    {
                        ShowAll_Key.SelectedIndex = selectIndex;
                    }
                }
                // Exit row is filled last; its key selection also depends on a Value match in
                // HotKeyPairList.
                if (AppContext.hotKeySetting.Exit != null)
                {
                    HotKeyModel exit = AppContext.hotKeySetting.Exit;
                    Exit.IsChecked = exit.IsUsable;
                    Exit_Alt.IsChecked = exit.IsSelectAlt;
                    Exit_Ctrl.IsChecked = exit.IsSelectCtrl;
                    Exit_Shift.IsChecked = exit.IsSelectShift;
                    int selectIndex = getSelectKeyIndex(exit.SelectKey);
                    if (selectIndex >= 0)
                    {
                        Exit_Key.SelectedIndex = selectIndex;
                    }
                }
            }
        }
    }
}

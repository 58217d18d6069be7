/*
 * Code-entry view that limits a text box to digits and formats the code as three characters, a
 * space, then the rest. tb_PreviewKeyDown filters key presses. TextBox_PreviewTextInput checks
 * typed text and regroups it. Once the formatted text reaches seven characters, a
 * StartConnectByCodeEvent carrying it is sent through the WeakReferenceMessenger.
 */
using CommunityToolkit.Mvvm.Messaging;
using ValvaTo.Helper;
using ValvaTo.Models;
using ValvaTo.Model.EventHandles;
using ValvaTo.Services;
using ValvaTo.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ValvaTo.View
{
    /// <summary>
    /// HomePageView.xaml 的交互逻辑
    /// </summary>
    public partial class HomePageView : UserControl
    {
        /// <summary>
        /// Matches any character other than a digit, '.' or '-'.
        /// </summary>
        private static readonly Regex _regex = new Regex("[^0-9.-]+"); //regex that matches disallowed text

        public HomePageView()
        {
            InitializeComponent();
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // PreviewTextInput runs before the character is inserted, so a disallowed one is
            // only kept out; what the user typed before stays.
            if (!IsTextAllowed(e.Text))
            {
                e.Handled = true;
            }
            else
            {
                // The new text is appended at the end whatever the caret position, because the
                // result is built from the whole text plus the input.
                var txt = tbCode.Text + e.Text;
                // Past three characters the text is regrouped by hand and the default insert is
                // suppressed; "123" plus "4" gives "123 4", and "123 4" plus "5" gives "123 45",
                // since the tail is trimmed before the space is added.
                if (txt.Length > 3)
                {
                    var txt1 = txt.Trim().Substring(0, 3);
                    var txt2 = txt.Trim().Substring(3, txt.Trim().Length - 3).Trim();
                    var showStr = txt1 + " " + txt2;
                    tbCode.Text = showStr;
                    tbCode.CaretIndex = showStr.Length;
                    e.Handled = true;
                }
                // When the text has three characters or fewer, the insert has not happened yet, so
                // only the regrouped path can reach seven characters, as in "123 456".
                if (tbCode.Text.Length == 7)
                    WeakReferenceMessenger.Default.Send(new StartConnectByCodeEvent() { Code = tbCode.Text });
            }
        }

        private static bool IsTextAllowed(string text)
        {
            // Returns true when no disallowed character appears, which includes empty text.
            return !_regex.IsMatch(text);
        }

        /// <summary>
        /// Accepts top-row and numeric-keypad digits only.
        /// </summary>
        private bool isNumberKey(Key key)
        {
            if (key == Key.D0    //0
                || key == Key.D1  //1
                || key == Key.D2  //2
                || key == Key.D3  //3
                || key == Key.D4  //4
                || key == Key.D5  //5
                || key == Key.D6  //6
                || key == Key.D7  //7
                || key == Key.D8  //8
                || key == Key.D9  //9

                || key == Key.NumPad0    //0
                || key == Key.NumPad1  //1
                || key == Key.NumPad2  //2
                || key == Key.NumPad3  //3
                || key == Key.NumPad4  //4
                || key == Key.NumPad5  //5
                || key == Key.NumPad6  //6
                || key == Key.NumPad7  //7
                || key == Key.NumPad8  //8
                || key == Key.NumPad9  //9
                )
            {
                return true;
            }
            else
                return false;
        }

        private void tb_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            LogHelper.Info("输入了键" + e.Key.ToString());

            // For input method keys the real key is in ImeProcessedKey; only digits typed through
            // an input method get past this check.
            if (e.Key == Key.ImeProcessed)
            {
                if (!isNumberKey(e.ImeProcessedKey))
                {
                    LogHelper.Info("e.Key == Key.ImeProcessed输入法输入");
                    e.Handled = true;
                    return;
                }
            }
            else
            {
                if (!isNumberKey(e.Key))
                {
                    // Left, Right and Back are let through unhandled and return before the length
                    // check, so the caret can move and text can be deleted even when the code is
                    // full.
                    if (e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Back)
                    {
                        
                    }
                    else
                    {
                        LogHelper.Info("e.Key == Key.Left 返回");
                        e.Handled = true;
                    }
                    LogHelper.Info("23333 返回");
                    return;
                }
            }
            if (e.Key == Key.Back)
            {
                if (string.IsNullOrWhiteSpace(tbCode.Text))
                {
                    return;
                }
                else
                {
                    var alltext = tbCode.Text.Skip(tbCode.CaretIndex).Take(tbCode.Text.Length - tbCode.CaretIndex);
                    string txt2 = "";
                    if (alltext.Count() > 0)
                    {
                        txt2 = System.Text.RegularExpressions.Regex.Replace(string.Join(' ', alltext), @"\s", "");
                    }
                    var txt = "";
                    if (tbCode.CaretIndex == 4)
                    {
                        txt = tbCode.Text.Trim().Substring(0, tbCode.CaretIndex - 2) + txt2;
                    }
                    else
                    {
                        txt = tbCode.Text.Trim().Substring(0, tbCode.CaretIndex - 1) + txt2;
                    }

                    var showStr = SetText(txt.Trim());

                    if (showStr.Length > 7)
                    {
                        e.Handled = true;
                        return;
                    }
                    tbCode.Text = showStr;
                    tbCode.CaretIndex = showStr.Length;
                    e.Handled = true;
                }
            }
            // Digit keys are refused once the text holds seven characters, for example "123 456".
            if (tbCode.Text.Length >= 7)
            {
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// Inserts a space after the first three characters of longer text and trims the remainder,
        /// so "1234" becomes "123 4"; text of three or fewer characters is returned unchanged.
        /// </summary>
        string SetText(string showStr)
        {
            if (showStr.Length > 3)
            {
                var txt1 = showStr.Trim().Substring(0, 3);
                var txt2 = showStr.Trim().Substring(3, showStr.Trim().Length - 3).Trim();
                showStr = txt1 + " " + txt2;
            }

            return showStr;
        }
    }
}

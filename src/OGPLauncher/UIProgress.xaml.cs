/*
 * A WPF status window for the launcher, with three text areas, a clickable link and a progress
 * bar. Callers on any thread change the text through Dispatcher.Invoke. ProgressMsg only stores a
 * Progress object and shows the bar; a timer started by Appear then copies its Max and Current
 * into the bar every 100 ms. Disappear stops that timer but leaves the window open.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace OGPLauncher
{
    /// <summary>
    /// UIProgress.xaml 的交互逻辑
    /// </summary>
    public partial class UIProgress : Window, IWindow
    {
        /// <summary>
        /// Created in Appear and disposed in Disappear, so Appear must run first.
        /// </summary>
        Timer Ticker;
        /// <summary>
        /// Written by ProgressMsg and read by timer ticks; the bar follows whichever object was set
        /// last.
        /// </summary>
        Progress CurrentProgress;
        public UIProgress()
        {
            InitializeComponent();
            leftTips.Content = "";
            linkTips.Text = "";
            rightTips.Content = "";
            process.Visibility = Visibility.Hidden;
        }
        
        public void TipsMsg(string mainTips)
        {
            this.Dispatcher.Invoke(() =>
            {
                leftTips.Content = mainTips;
            });           
        }

        public void LinkTipsMsg(string tips)
        {
            this.Dispatcher.Invoke(() =>
            {
                linkTips.Text = tips;
                // Removing before adding keeps exactly one handler attached, however often this is
                // called.
                linkTips.MouseUp -= LinkTips_MouseUp;
                linkTips.MouseUp += LinkTips_MouseUp;                
            });
        }

        /// <summary>
        /// Starts the link text through the shell, then quits the application.
        /// </summary>
        private void LinkTips_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Released)
            {
                (new System.Diagnostics.Process
                {
                    StartInfo = { FileName = linkTips.Text }
                }).Start();

                App.Quit();
            }
        }

        public void OtherTipsMsg(string tips)
        {
            this.Dispatcher.Invoke(() =>
            {
                rightTips.Content = tips;
            });
        }

        public void ProgressMsg(Progress progress)
        {
            CurrentProgress = progress;
            this.Dispatcher.Invoke(() =>
            {
                process.Visibility = Visibility.Visible;
            });
        }

        public void Appear()
        {
            // Fires at once and then every 100 ms on a pool thread, which is why Update marshals
            // to the dispatcher.
            Ticker = new Timer(Update, null, 0, 100);
            this.Dispatcher.Invoke(() =>
            {
                // Centres in the work area.
                Top = (SystemParameters.WorkArea.Height - Height) * 0.5;
                // For example, a work area 1920 wide and a window 400 wide give Left 760.
                Left = (SystemParameters.WorkArea.Width - Width) * 0.5;
                Show();
            });
        }

        void Update(object info)
        {
            // Ticks before the first ProgressMsg call do nothing.
            if(CurrentProgress != null)
            {
                this.Dispatcher.Invoke(() =>
                {
                    process.Maximum = CurrentProgress.Max;
                    process.Value = CurrentProgress.Current;
                });
            }
        }

        public void Disappear()
        {
            Ticker.Dispose();
        }
    }
}

/*
 * Drives the agreement dialog: a three-second countdown must finish before CanAgree allows
 * agreeing. Either choice stores AgreeProtocolAndPolicy and passes the result to CloseAction.
 */
using System.Threading;
using System.Timers;
using System.Windows;
using NetPowerHelpers.Mvvm;
using RalreVo.Models;
using RalreVo.Properties;

namespace RalreVo.ViewModels
{
    public class ProtocolViewModel : ViewModelBase
    {
        public ProtocolViewModel()
        {
            RefuseCommand = new RelayCommand(Refuse);
            AgreeCommand = new RelayCommand(Agree);
            OpenProtocolCommand = new RelayCommand(PackageHelper.OpenProtocol);
            OpenPolicyCommand = new RelayCommand(PackageHelper.OpenPolicy);
        }

        public RelayCommand RefuseCommand { get; }

        public RelayCommand AgreeCommand { get; }

        /// <summary>
        /// <see cref="PackageHelper.OpenProtocol"/>
        /// </summary>
        public RelayCommand OpenProtocolCommand { get; }

        /// <summary>
        /// <see cref="PackageHelper.OpenPolicy"/>
        /// </summary>
        public RelayCommand OpenPolicyCommand { get; }

        private int countDown = 3;
        public int CountDown
        {
            get => countDown;
            set => Set(ref countDown, value);
        }

        private bool canAgree;
        public bool CanAgree
        {
            get => canAgree;
            set => Set(ref canAgree, value);
        }

        private void Refuse()
        {
            // Refusing also saves false, so a later CommonHelper.IsAgreePotocolAndPolicy call
            // shows the dialog again.
            UpdateSettings(false);
            CloseAction?.Invoke(false);
        }

        private void Agree()
        {
            UpdateSettings(true);
            CloseAction?.Invoke(true);
        }

        private void UpdateSettings(bool agree)
        {
            var defaultSettings = Settings.Default;
            defaultSettings.AgreeProtocolAndPolicy = agree;
            defaultSettings.Save();
        }

        private void DoCountDown()
        {
            CountDown = 3;
            CanAgree = false;
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so these properties
            // change off the UI thread. Starting from 3, it ticks 3→2→1→0 over about three
            // seconds, then enables agreeing and disposes itself.
            var timer = new System.Timers.Timer();
            timer.Interval = 1000;
            timer.Elapsed += (sender, e) =>
            {
                CountDown--;
                if (CountDown == 0)
                {
                    CanAgree = true;
                    timer.Stop();
                    timer.Dispose();
                }
            };
            timer.Start();
        }

        /// <summary>
        /// Each Loaded restarts the countdown and disables agreeing again.
        /// </summary>
        public override void Loaded(object sender, RoutedEventArgs e)
        {
            base.Loaded(sender, e);
            DoCountDown();
        }
    }
}

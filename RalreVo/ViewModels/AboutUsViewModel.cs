/*
 * Backs the about page: its commands forward to the PackageHelper launch methods, and its Products
 * list is filled from the database when the view loads. Loading happens once per process because
 * the backing field is static. Rows are read on a worker thread, and each product is added on the
 * UI thread as soon as it is built.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Threading.Tasks;
using System.Windows;
using NetPowerHelpers.Mvvm;

namespace RalreVo.ViewModels
{
    public class AboutUsViewModel : ViewModelBase
    {
        public AboutUsViewModel()
        {
            OpenProtocolCommand = new RelayCommand(RalreVo.Models.PackageHelper.OpenProtocol);
            OpenPolicyCommand = new RelayCommand(RalreVo.Models.PackageHelper.OpenPolicy);
            OpenEmailCommad = new RelayCommand(RalreVo.Models.PackageHelper.OpenOfficialEmail);
            OpenWebsiteCommand = new RelayCommand(RalreVo.Models.PackageHelper.OpenOfficialWebsite);
            // The command parameter is passed through as the store product ID.
            OpenAppPageCommand = new RelayCommand<string>(RalreVo.Models.PackageHelper.OpenAppPageInStore);
            OpenDeveloperPageCommand = new RelayCommand(RalreVo.Models.PackageHelper.OpenDeveloperPage);
        }

        /// <summary>
        /// <see cref="RalreVo.Models.PackageHelper.OpenProtocol"/>
        /// </summary>
        public RelayCommand OpenProtocolCommand { get; }

        /// <summary>
        /// <see cref="RalreVo.Models.PackageHelper.OpenPolicy"/>
        /// </summary>
        public RelayCommand OpenPolicyCommand { get; }

        /// <summary>
        /// <see cref="RalreVo.Models.PackageHelper.OpenDeveloperPage"/>
        /// </summary>
        public RelayCommand OpenDeveloperPageCommand { get; }

        /// <summary>
        /// <see cref="RalreVo.Models.PackageHelper.OpenOfficialEmail"/>
        /// </summary>
        public RelayCommand OpenEmailCommad { get; }

        /// <summary>
        /// <see cref="RalreVo.Models.PackageHelper.OpenOfficialWebsite"/>
        /// </summary>
        public RelayCommand OpenWebsiteCommand { get; }

        /// <summary>
        /// <see cref="RalreVo.Models.PackageHelper.OpenAppPageInStore"/>
        /// </summary>
        public RelayCommand<string> OpenAppPageCommand { get; }


        /// <summary>
        /// This field is static, so every instance shares one list and instances created later skip
        /// loading.
        /// </summary>
        private static ObservableCollection<RalreVo.Models.BasePackageInfo> products;
        /// <summary>
        /// 获取所有产品
        /// </summary>
        public ObservableCollection<RalreVo.Models.BasePackageInfo> Products
        {
            get => products;
            set => Set(ref products, value);
        }

        private async void LoadProductsAsync()
        {
            if (products != null)
            {
                return;
            }
            // The collection is assigned before the background work starts, so the view binds to
            // it at once. A second Loaded call then returns at the null check instead of loading
            // twice.
            Products = new ObservableCollection<Models.BasePackageInfo>();
            await Task.Run(() =>
            {
                using (var connection = new SQLiteConnection(CommonHelper.DBConnection))
                {
                    connection.Open();
                    using (var command = new SQLiteCommand(connection))
                    {
                        // Every app in AppInfo is listed, including the current one.
                        command.CommandText = $"SELECT AppName, MSProductID, AppIcon FROM AppInfo";
                        using (var reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var product = new RalreVo.Models.BasePackageInfo
                                {
                                    AppName = reader["AppName"] as string,
                                    MSProductID = reader["MSProductID"] as string,
                                    AppIcon = reader["AppIcon"] as string,
                                };
                                // Each product opens two more connections to read its localized
                                // texts while this reader stays open. The texts are keyed by the
                                // column names of the DisplayName and Description tables.
                                product.DisplayNames = RalreVo.Models.PackageHelper.GetAppInfoDicFromTable("DisplayName", product.AppName);
                                product.Descriptions = RalreVo.Models.PackageHelper.GetAppInfoDicFromTable("Description", product.AppName);
                                // The bound collection may only change on the UI thread. Invoke
                                // waits for each add, so products appear one by one in read order.
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    Products.Add(product);
                                });
                            }
                        }
                    }
                }
            });
        }

        public override void Loaded(object sender, RoutedEventArgs e)
        {
            base.Loaded(sender, e);
            // Not awaited, so loading continues after Loaded returns.
            LoadProductsAsync();
        }
    }
}

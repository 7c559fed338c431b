/*
 * Wraps a KnowlegeLib.ShopItem in a bindable object: the constructor hands the source item to
 * Init, which copies its values through the property setters so each one raises a change
 * notification, then picks a user-facing error text based on the status.
 */
using KnowlegeLib;
using System.Windows;

namespace Knowledge
{
    class ShopItem : NotifyPropertyChanged
    {
        /// <summary>
        /// Can be called again to refresh from a newer source item; each copied value notifies
        /// bindings through its setter.
        /// </summary>
        public void Init(KnowlegeLib.ShopItem item)
        {
            Image = item.Image;
            Name = item.Name;
            Price = item.Price;
            URL = item.URL;
            Status = item.Status;
            // Only the three failure statuses set a message; any other status leaves
            // ErrorDescription as it was, so it stays null after construction.
            switch (Status)
            {
                case ShopItemStatus.ShopItemStatusContentDownloadFailed:
                    ErrorDescription = "下载失败，请检查地址是否有效或者网络配置是否正确";
                    break;
                case ShopItemStatus.ShopItemStatusContentParseFailed:
                    ErrorDescription = "内容处理失败，请检查您提供的地址是有效的，您也可以将这个页面地址提交给我们的技术支持人员寻求帮助";
                    break;
                case ShopItemStatus.ShopItemStatusImageDownloadFailed:
                    ErrorDescription = "图片下载失败";
                    break;
            }
        }

        public ShopItem(KnowlegeLib.ShopItem item)
        {
            Init(item);
        }

        private string _image;
        public string Image
        {
            get { return _image; }
            // The string passed must match the property name exactly, or bindings to Image will
            // not refresh; the same holds for each setter below.
            set { _image = value; OnProertyChanged("Image"); }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; OnProertyChanged("Name"); }
        }

        private double _price;
        public double Price
        {
            get { return _price; }
            set { _price = value; OnProertyChanged("Price"); }
        }

        private string _url;
        public string URL
        {
            get { return _url; }
            set { _url = value; OnProertyChanged("URL"); }
        }

        private ShopItemStatus _status;
        public ShopItemStatus Status
        {
            get { return _status; }
            set { _status = value; OnProertyChanged("Status"); }
        }

        private string _errDescription;
        public string ErrorDescription
        {
            get { return _errDescription; }
            set { _errDescription = value; OnProertyChanged("ErrorDescription"); }
        }

    }
}

/*
 * Models one service part as a Xamarin.Forms BindableObject so bound views can follow it.
 * Description, Quantity, Price and Sku raise PropertyChanged on every set, even when the value is
 * the same. The other properties are plain auto-properties, so a bound view does not refresh when
 * they change.
 */
using Xamarin.Forms;

namespace ZendaDex.Core.Models
{
    public class PartInfo : BindableObject
    {
        private string _Description;
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                _Description = value;
                // The name string must match the property name exactly, or bindings on this
                // property will not refresh.
                OnPropertyChanged("Description");
            }        
        }

        private float _Quantity;
        public float Quantity
        {
            get
            {
                return _Quantity;
            }
            set
            {
                _Quantity = value;
                OnPropertyChanged("Quantity");
            }
        }

        private float _Price;
        public float Price
        {
            get
            {
                return _Price;
            }
            set
            {
                _Price = value;
                OnPropertyChanged("Price");
            }
        }

        private string _Sku;
        public string Sku
        {
            get
            {
                return _Sku;
            }
            set
            {
                _Sku = value;
                OnPropertyChanged("Sku");
            }
        }

        /// <summary>
        /// Total is stored here; it is not computed from quantity, price and discount.
        /// </summary>
        public float Discount { get; set; }
        public float Total { get; set; }
        public string Notes { get; set; }
        public int Category { get; set; }
        public string CategoryDescription { get; set; }


    }
}

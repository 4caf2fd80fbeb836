/*
 * Represents a customer whose name, address, type and picture are fetched lazily, through
 * CustomerDatabaseHandler and image helpers, when first read. All instances share a static
 * customer list that is loaded once on first access. CustomerName fills itself from that list by
 * EcoRepID. Address and CustomerImage cache their first result in a field, so later database
 * changes are not seen by the same instance.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using RentalModule.Database;
using FDVLib;

namespace RentalModule.Model.Contracts
{
    public class Customer
    {
        static List<Customer> _ExistingCustomers;

        /// <summary>
        /// Loaded from the database on first read and then reused by every Customer. Assigning null
        /// makes the next read fetch the list again.
        /// </summary>
        public static List<Customer> ExistingCustomers
        {
            get
            {
                if (_ExistingCustomers == null)
                {
                    _ExistingCustomers = CustomerDatabaseHandler.FetchCustomers();
                }
                return _ExistingCustomers;
            }
            set
            {
                _ExistingCustomers = value;
            }
        }

        #region Class properties

        [Display(Name = "KundeNavn", Order = 2)]
        public string CustomerName
        {
            get
            {
                // A null or empty name is looked up in the shared list by EcoRepID and cached.
                // Because the lookup uses First, an EcoRepID missing from the list raises an
                // exception.
                if (string.IsNullOrEmpty(_Name))
                {
                    this._Name = ExistingCustomers.Where(c => c.EcoRepID == this.EcoRepID).First()._Name;
                }

                return this._Name;
                
            }
            set
            {
                this._Name = value;
            }
        }

        [Display(Name = "Adresse", Order = 3)]
        string _Address;
        public string Address
        {
            get
            {
                // Fetched once per instance; an address that comes back null is fetched again on
                // the next read.
                if (this._Address == null)
                {
                    this._Address = CustomerDatabaseHandler.GetCustomerAddress(this.EcoRepID);
                }

                return this._Address;
            }
        }

        string _CustomerNumber;
        [Display(Name = "KundeNummer", Order = 4)]
        public string CustomerNumber
        {
            get
            {
                return _CustomerNumber;
            }
            set
            {
                _CustomerNumber = value;
            }
        }

        [Display(Name = "Kundetype", Order = 5)]
        public string CustomerType
        {
            // The setter stores the raw value and the getter returns the name looked up for it, so
            // reading does not return what was assigned.
            get 
            {
                return CustomerDatabaseHandler.GetCustomerTypeName(this._CustomerType);
            }
            set 
            {
                this._CustomerType = value;
            }
        }

        [Display(Order = -1)]
        public int EcoRepID { get; set; }

        private int _ImageId;
        [Display(Order = -1)]
        public int ImageId
        {
            get {
                return this._ImageId;
            }
            set
            {
                _ImageId = value;
            }
        }

        private string _CustomerType;
        private string _Name;

        System.Drawing.Image _CustomerImage;

        #region Cost property with underlying article property
        [Display(Name = "Kundebilde", Order = 1)]
        public System.Drawing.Image CustomerImage
        {
            get
            {
                // With no image ID above zero, a shared resource image is used, and the resource
                // holder is constructed first if it is not yet initialized. Otherwise a thumbnail
                // is loaded from the active database by image ID.
                if (this._CustomerImage == null)
                {
                    if (this.ImageId <= 0)
                    {
                        if (!WelriLix.cFDVImageRes.IsInitialized)
                        {
                            new WelriLix.cFDVImageRes();
                        }
                        this._CustomerImage = WelriLix.cFDVImageRes.GetJTImage("CoinLarge");
                    }
                    else
                    {
                        this._CustomerImage = cImages.GetThbFromDB(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, this.ImageId.ToString());
                    }
                }
                return this._CustomerImage; 
            }
            set
            {
                this._CustomerImage = value;
            }
        }
        #endregion

        #endregion
    }

}

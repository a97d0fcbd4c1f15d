using System;

namespace Ralrinor.LicenseManager.Utils
{
    // Dummy attributes used to decorate properties and classes in the MVVM pattern.

    internal class NotifyDataErrorInfo : Attribute
    {
        /// <summary>
        /// These attributes have no behaviour; they only mark classes and properties.
        /// </summary>
        public NotifyDataErrorInfo()
        {
        }
    }

    internal class ObservableObject : Attribute
    {
        public ObservableObject()
        {
        }
    }


    internal class ObservableProperty : Attribute
    {
        public ObservableProperty()
        {
        }
    }

    internal class ObservableValidator : Attribute
    {
        public ObservableValidator()
        {
        }
    }


}

/*
 * Holds one contact as flat public fields on top of the shared item fields of GenericMessageItem,
 * and it is handed on as the ContactFound event's argument. Unset strings stay null, so a consumer
 * should treat null as absent rather than as empty text.
 */
using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A contact: names, addresses, phone numbers, e-mail addresses and personal details.
    /// Birthday and Anniversary stay DateTime.MinValue when unknown.
    /// </summary>
    [Serializable]
    public class ContactItem : GenericMessageItem
    {
        #region Names and work

        /// <summary>
        /// Name parts are stored separately; nothing here derives FileAs from FirstName or
        /// LastName, so each must be set on its own.
        /// </summary>
        public string FirstName;
        public string MiddleName;
        public string LastName;
        public string Suffix;
        public string Title;
        public string NickName;
        public string FileAs;
        public string JobTitle;
        public string Department;
        public string ManagerName;
        public string AssistantName;
        public string OfficeLocation;
        public string Profession;

        #endregion

        #region Addresses

        /// <summary>
        /// Each of the three addresses is split into street, city, state, postal code and country,
        /// with no combined address field.
        /// </summary>
        public string BusinessAddressStreet;
        public string BusinessAddressCity;
        public string BusinessAddressState;
        public string BusinessAddressPostalCode;
        public string BusinessAddressCountry;
        public string HomeAddressStreet;
        public string HomeAddressCity;
        public string HomeAddressState;
        public string HomeAddressPostalCode;
        public string HomeAddressCountry;
        public string OtherAddressStreet;
        public string OtherAddressCity;
        public string OtherAddressState;
        public string OtherAddressPostalCode;
        public string OtherAddressCountry;
        public string BusinessHomePage;
        public string PersonalHomePage;

        #endregion

        #region Phone numbers

        /// <summary>
        /// These are eighteen phone slots, each a free-form string with no format check, so any
        /// text is kept as given.
        /// </summary>
        public string AssistantTelephoneNumber;
        public string BusinessFaxNumber;
        public string BusinessTelephoneNumber;
        public string Business2TelephoneNumber;
        public string CallbackTelephoneNumber;
        public string CarTelephoneNumber;
        public string HomeFaxNumber;
        public string HomeTelephoneNumber;
        public string Home2TelephoneNumber;
        public string ISDNNumber;
        public string MobileTelephoneNumber;
        public string OtherFaxNumber;
        public string OtherTelephoneNumber;
        public string PagerNumber;
        public string PrimaryTelephoneNumber;
        public string RadioTelephoneNumber;
        public string TelexNumber;
        public string TTYTDDTelephoneNumber;

        #endregion

        #region E-mail and personal

        /// <summary>
        /// There are up to three e-mail addresses, each paired with the display name that shares
        /// its digit.
        /// </summary>
        public string Email1Address;
        public string Email1DisplayName;
        public string Email2Address;
        public string Email2DisplayName;
        public string Email3Address;
        public string Email3DisplayName;
        public string IMAddress;
        public string Spouse;
        public string Children;
        public string Hobby;
        public string School;
        /// <summary>
        /// DateTime cannot be null, so the two dates are tested against DateTime.MinValue before
        /// they are used.
        /// </summary>
        public DateTime Birthday;
        public DateTime Anniversary;

        #endregion
    }
}

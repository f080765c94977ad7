// Stand-in for Google's contacts API client (the Google Data API's contacts feed, scope
// https://www.google.com/m8/feeds): no Google host is reached. It answers only for an access token
// the sign-in stand-in issued (see GmailStandInUsers): the signed-in user's contacts are the vCards
// of $GMAIL_STANDIN_DIR/google/<address>/contacts.vcf that stubs/gmail/start.sh keeps, read here
// from the text (UID, FN, N, EMAIL, TEL, ORG, TITLE, ADR and their TYPE parameters).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Google.Apis.StandIn;
using Google.GData.Client;
using Google.GData.Extensions;

namespace Google.GData.Client
{
    /// <summary>
    /// The OAuth 2.0 token the requests are made with.
    /// </summary>
    public class OAuth2Parameters
    {
        public string AccessToken { get; set; }
    }

    /// <summary>
    /// What the requests of an application are made with.
    /// </summary>
    public class RequestSettings
    {
        /// <summary>
        /// The application name is ignored in this stub and only the OAuth parameters are kept,
        /// whereas the library's RequestSettings keeps the application name for its requests.
        /// </summary>
        public RequestSettings(string p_strApplicationName, OAuth2Parameters p_objParameters)
        {
            OAuth2Parameters = p_objParameters;
        }

        internal OAuth2Parameters OAuth2Parameters { get; private set; }
    }

    /// <summary>
    /// The entries a request returns.
    /// </summary>
    public class Feed<T>
    {
        internal Feed(IEnumerable<T> p_lstEntries)
        {
            Entries = p_lstEntries;
        }

        public IEnumerable<T> Entries { get; private set; }
    }
}

namespace Google.GData.Extensions
{
    /// <summary>
    /// The kinds (rel) of a phone number or postal address.
    /// </summary>
    public static class ContactsRelationships
    {
        public const string IsWork = "http://schemas.google.com/g/2005#work";
        public const string IsHome = "http://schemas.google.com/g/2005#home";
        public const string IsOther = "http://schemas.google.com/g/2005#other";
        public const string IsMobile = "http://schemas.google.com/g/2005#mobile";
        public const string IsWorkFax = "http://schemas.google.com/g/2005#work_fax";
        public const string IsHomeFax = "http://schemas.google.com/g/2005#home_fax";
    }

    public class Name
    {
        public string FullName { get; set; }
        public string GivenName { get; set; }
        public string AdditionalName { get; set; }
        public string FamilyName { get; set; }
        public string NamePrefix { get; set; }
        public string NameSuffix { get; set; }
    }

    public class EMail
    {
        public string Address { get; set; }
    }

    public class PhoneNumber
    {
        public string Value { get; set; }
        public string Rel { get; set; }
    }

    public class Organization
    {
        public string Title { get; set; }
        public string Department { get; set; }
    }

    public class StructuredPostalAddress
    {
        public string Street { get; set; }
        public string City { get; set; }
        public string Region { get; set; }
        public string Postcode { get; set; }
        public string Country { get; set; }
        public string Rel { get; set; }
    }
}

namespace Google.Contacts
{
    public class Contact
    {
        public string Id { get; set; }
        public Name Name { get; set; }
        public List<EMail> Emails { get; } = new List<EMail>();
        public List<PhoneNumber> Phonenumbers { get; } = new List<PhoneNumber>();
        public List<Organization> Organizations { get; } = new List<Organization>();
        public List<StructuredPostalAddress> PostalAddresses { get; } = new List<StructuredPostalAddress>();
    }

    /// <summary>
    /// The requests of the contacts feed.
    /// </summary>
    public class ContactsRequest
    {
        private readonly RequestSettings m_objSettings;

        public ContactsRequest(RequestSettings p_objSettings)
        {
            m_objSettings = p_objSettings;
        }

        /// <summary>
        /// The signed-in user's contacts, in the file's order; none without a contacts file.
        /// </summary>
        public Feed<Contact> GetContacts()
        {
            string l_strUser = GmailStandInUsers.UserOfToken(m_objSettings.OAuth2Parameters == null ? null : m_objSettings.OAuth2Parameters.AccessToken);
            // A missing or unissued token throws InvalidOperationException here, while the library
            // reports the server's refusal through its own GData request exception.
            if (l_strUser == null)
                throw new InvalidOperationException("Token invalid - Invalid token: Token not found [401]");
            string l_strFile = Path.Combine(GmailStandInUsers.DataFolder(l_strUser), "contacts.vcf");
            return new Feed<Contact>(File.Exists(l_strFile) ? VCardText.ReadContacts(File.ReadAllText(l_strFile)).ToList() : new List<Contact>());
        }
    }

    /// <summary>
    /// Reads the contacts of vCard text (RFC 6350, and the TYPE forms of vCard 2.1 and 3.0).
    /// </summary>
    internal static class VCardText
    {
        internal static IEnumerable<Contact> ReadContacts(string p_strText)
        {
            Contact l_objContact = null;
            foreach (string l_strLine in p_strText.Replace("\r\n", "\n").Replace("\n ", "").Replace("\n\t", "").Split('\n'))
            {
                int l_iColon = l_strLine.IndexOf(':');
                if (l_iColon < 0)
                    continue;
                string[] l_arrName = l_strLine.Substring(0, l_iColon).ToLowerInvariant().Split(';');
                // TYPE=work,voice / TYPE=work;TYPE=cell / WORK;CELL all give the types work, voice, cell
                HashSet<string> l_objTypes = new HashSet<string>(l_arrName.Skip(1).SelectMany(p => p.Substring(p.IndexOf('=') + 1).Trim('"').Split(',')));
                string[] l_arrValues = Split(l_strLine.Substring(l_iColon + 1));
                // A vCard group prefix is cut off before the property is matched: for example,
                // "item1.EMAIL;TYPE=work:a@b" gives the name "email" and the type set {work}.
                switch (l_arrName[0].Substring(l_arrName[0].IndexOf('.') + 1))
                {
                    case "begin":
                        l_objContact = new Contact { Name = new Name() };
                        break;
                    case "end":
                        if (l_objContact != null)
                        {
                            // Without a UID line the contact's Id falls back to its FN value, or
                            // to null without one, unlike the library, whose Id is the entry's id
                            // from the feed.
                            l_objContact.Id = l_objContact.Id ?? l_objContact.Name.FullName;
                            yield return l_objContact;
                        }
                        l_objContact = null;
                        break;
                    case "uid":
                        l_objContact.Id = l_arrValues[0];
                        break;
                    case "fn":
                        l_objContact.Name.FullName = l_arrValues[0];
                        break;
                    case "n":
                        l_arrValues = l_arrValues.Concat(new string[5]).ToArray();
                        l_objContact.Name.FamilyName = l_arrValues[0];
                        l_objContact.Name.GivenName = l_arrValues[1];
                        l_objContact.Name.AdditionalName = l_arrValues[2];
                        l_objContact.Name.NamePrefix = l_arrValues[3];
                        l_objContact.Name.NameSuffix = l_arrValues[4];
                        break;
                    case "email":
                        l_objContact.Emails.Add(new EMail { Address = l_arrValues[0] });
                        break;
                    case "tel":
                        l_objContact.Phonenumbers.Add(new PhoneNumber
                        {
                            Value = l_arrValues[0],
                            Rel = l_objTypes.Contains("cell") ? ContactsRelationships.IsMobile
                                : l_objTypes.Contains("fax") ? (l_objTypes.Contains("home") ? ContactsRelationships.IsHomeFax : ContactsRelationships.IsWorkFax)
                                : Rel(l_objTypes)
                        });
                        break;
                    case "org":
                        // The first ORG component, the company name, is dropped because this
                        // stub's Organization has no Name, unlike the library's; only the second
                        // component is kept, as Department.
                        Organization(l_objContact).Department = l_arrValues.Length > 1 ? l_arrValues[1] : null;
                        break;
                    case "title":
                        Organization(l_objContact).Title = l_arrValues[0];
                        break;
                    case "adr":
                        l_arrValues = l_arrValues.Concat(new string[7]).ToArray();
                        l_objContact.PostalAddresses.Add(new StructuredPostalAddress
                        {
                            Street = l_arrValues[2],
                            City = l_arrValues[3],
                            Region = l_arrValues[4],
                            Postcode = l_arrValues[5],
                            Country = l_arrValues[6],
                            Rel = Rel(l_objTypes)
                        });
                        break;
                }
            }
        }

        private static Organization Organization(Contact p_objContact)
        {
            if (p_objContact.Organizations.Count == 0)
                p_objContact.Organizations.Add(new Organization());
            return p_objContact.Organizations[0];
        }

        private static string Rel(HashSet<string> p_objTypes)
        {
            return p_objTypes.Contains("work") ? ContactsRelationships.IsWork : p_objTypes.Contains("home") ? ContactsRelationships.IsHome : ContactsRelationships.IsOther;
        }

        /// <summary>
        /// A value's components, split at the unescaped ';' and unescaped.
        /// </summary>
        private static string[] Split(string p_strValue)
        {
            List<string> l_lstValues = new List<string>();
            StringBuilder l_objText = new StringBuilder();
            for (int l_iIndex = 0; l_iIndex < p_strValue.Length; l_iIndex++)
            {
                if (p_strValue[l_iIndex] == '\\' && l_iIndex + 1 < p_strValue.Length)
                {
                    char l_chEscaped = p_strValue[++l_iIndex];
                    l_objText.Append(l_chEscaped == 'n' || l_chEscaped == 'N' ? '\n' : l_chEscaped);
                }
                else if (p_strValue[l_iIndex] == ';')
                {
                    l_lstValues.Add(l_objText.ToString());
                    l_objText.Clear();
                }
                else
                    l_objText.Append(p_strValue[l_iIndex]);
            }
            l_lstValues.Add(l_objText.ToString());
            return l_lstValues.Select(v => v.Length == 0 ? null : v).ToArray();
        }
    }
}

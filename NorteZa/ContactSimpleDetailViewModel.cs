using System.Collections.Generic;

namespace NorteZa
{
    /// <summary>A contact's avatar and labelled values (ContactSimpleDetailPage).</summary>
    public class ContactSimpleDetailViewModel
    {
        public ContactSimpleDetailViewModel()
        {
            Avatar = "user_01.png";
            Values = new List<ContactDetailData>
            {
                new ContactDetailData { Label = "Name", Value = "Ana Silva" },
                new ContactDetailData { Label = "Phone", Value = "+1 555 0100" },
                new ContactDetailData { Label = "Email", Value = "ana.silva@example.com" },
            };
        }

        /// <summary>Image file or address of the contact's picture.</summary>
        public string Avatar { get; }

        public List<ContactDetailData> Values { get; }
    }
}

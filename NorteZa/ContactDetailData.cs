namespace NorteZa
{
    /// <summary>One labelled value of a contact (ContactDetailItemTemplate).</summary>
    public class ContactDetailData
    {
        public string Label { get; set; }

        public string Value { get; set; }
    }
}

using System;

namespace NorteZa.UtilityModule.Model
{
    /// <summary>
    /// Has no JSON attributes, so any serialization uses the C# member names.
    /// </summary>
    public class UtilityTypeModel
    {
        //Set Utility Type Ids
        public int Id { set; get; }
        //Set Utility Type Name
        public string TypeName { set; get; }
        //Set Utility Sub Text
        public string SubText { set; get; }
        //Set Utility ICon Path
        public string IconSource { set; get; }
       
    }
}

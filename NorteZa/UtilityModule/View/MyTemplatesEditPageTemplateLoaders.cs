namespace NorteZa.UtilityModule.View
{
    public partial class MyTemplatesEditPage
    {
        /// <summary>
        /// Makes one read-only row (LoadDataTemplate) for the page's view template; parentValues
        /// are the template, the page resources and the page, as InitializeComponent sets them.
        /// </summary>
        private sealed class ViewPersonTemplateLoader
        {
            public MyTemplatesEditPage root;
            public object[] parentValues;

            public object LoadDataTemplate()
            {
                return root.LoadDataTemplate().CreateContent();
            }
        }

        /// <summary>
        /// Makes one editable row (CreateTemplateCell) for the page's edit template.
        /// </summary>
        private sealed class EditTemplateLoader
        {
            public MyTemplatesEditPage root;
            public object[] parentValues;

            public object LoadDataTemplate()
            {
                return root.CreateTemplateCell();
            }
        }
    }
}

/*
 * Reads a Configuration from a ConfigurationService, fills the form's check and HQ workflow
 * scenario fields from it on construction, and on OK assigns that held Configuration back to the
 * service's Configuration property.
 */
namespace MfpServiceConfig
{
    using MfpService.DTO;
    using MfpService.Services;

    internal class MainFormController
    {
        private readonly MainForm form;

        private readonly Configuration configuration;

        private readonly ConfigurationService configurationService = new ConfigurationService();

        public MainFormController(MainForm form)
        {
            this.form = form;
            // Read once here and kept in the field, so OkClicked assigns back this same object; it
            // must be set before InitForm reads it.
            this.configuration = this.configurationService.Configuration;
            this.InitForm();
        }

        private void InitForm()
        {
            this.form.CheckScenarios1 = this.configuration.CheckWorkflow.Scenarios1;
            this.form.CheckScenarios2 = this.configuration.CheckWorkflow.Scenarios2;
            this.form.HqScenarios1 = this.configuration.HqWorkflow.Scenarios1;
            this.form.HqScenarios2 = this.configuration.HqWorkflow.Scenarios2;
        }

        internal void OkClicked()
        {
            this.configurationService.Configuration = this.configuration;
        }
    }
}

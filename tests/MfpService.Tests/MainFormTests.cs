using System.IO;
using System.Linq;
using System.Windows.Forms;
using MfpService.Services;
using MfpServiceConfig;
using Xunit;
using CheckScenario1 = MfpService.DTO.Workflows.Check.Scenario1;
using HqScenario2 = MfpService.DTO.Workflows.Hq.Scenario2;

namespace MfpService.Tests
{
    public class MainFormTests : TempFolderTest
    {
        [Fact]
        public void Ok_SavesChangedAndAddedScenarios()
        {
            // One Check Scenario1 row and empty lists elsewhere, so the rename and the added row
            // each end up as the single entry of their list.
            File.WriteAllText("workflows.json",
                "{'CheckWorkflow':{'Scenarios1':[{'Name':'one','Destination':'c1'}],'Scenarios2':[]},'HqWorkflow':{'Scenarios1':[],'Scenarios2':[]}}");

            using (var form = new MainForm())
            {
                form.Show();
                var tabs = form.Controls.OfType<TabControl>().Single();
                var buttons = form.Controls.OfType<Button>().ToDictionary(b => b.Text);
                BindingSource Scenarios(int tab) => (BindingSource)((DataGridView)tabs.TabPages[tab].Controls[0]).DataSource;

                ((CheckScenario1)Scenarios(0)[0]).Name = "renamed";
                // Add acts on the selected tab, so tab 3, Hq Scenario2, is selected first.
                tabs.SelectedIndex = 3;
                buttons["Add"].PerformClick();
                ((HqScenario2)Scenarios(3)[0]).Name = "added";
                buttons["OK"].PerformClick();
            }

            var saved = new ConfigurationService().Configuration;
            Assert.Equal("renamed", saved.CheckWorkflow.Scenarios1.Single().Name);
            Assert.Equal("added", saved.HqWorkflow.Scenarios2.Single().Name);
            // A newline followed by two spaces shows the file was written indented.
            Assert.Contains("\n  ", File.ReadAllText("workflows.json"));
        }
    }
}

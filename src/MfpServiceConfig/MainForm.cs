namespace MfpServiceConfig
{
    using System.Collections.Generic;
    using System.Windows.Forms;
    using CheckScenario1 = MfpService.DTO.Workflows.Check.Scenario1;
    using CheckScenario2 = MfpService.DTO.Workflows.Check.Scenario2;
    using HqScenario1 = MfpService.DTO.Workflows.Hq.Scenario1;
    using HqScenario2 = MfpService.DTO.Workflows.Hq.Scenario2;

    /// <summary>
    /// Edits the four scenario lists in one grid per tab.
    /// </summary>
    public class MainForm : Form
    {
        private readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };

        private readonly DataGridView checkScenarios1Grid = new DataGridView { Dock = DockStyle.Fill };

        private readonly DataGridView checkScenarios2Grid = new DataGridView { Dock = DockStyle.Fill };

        private readonly DataGridView hqScenarios1Grid = new DataGridView { Dock = DockStyle.Fill };

        private readonly DataGridView hqScenarios2Grid = new DataGridView { Dock = DockStyle.Fill };

        private readonly MainFormController controller;

        public MainForm()
        {
            this.Text = "Mfp Service Configuration";
            this.Width = 800;
            this.AddTab("Check Scenario1", this.checkScenarios1Grid);
            this.AddTab("Check Scenario2", this.checkScenarios2Grid);
            this.AddTab("Hq Scenario1", this.hqScenarios1Grid);
            this.AddTab("Hq Scenario2", this.hqScenarios2Grid);

            var addButton = new Button { Text = "Add", Dock = DockStyle.Bottom };
            // Works only while the grid is its page's first control, as AddTab places it, and its
            // DataSource is a BindingSource from one of the setters.
            addButton.Click += (sender, args) =>
                ((BindingSource)((DataGridView)this.tabs.SelectedTab.Controls[0]).DataSource).AddNew();
            var okButton = new Button { Text = "OK", Dock = DockStyle.Bottom };
            okButton.Click += (sender, args) =>
            {
                // OkClicked runs before Close, while the grids still hold the edits.
                this.controller.OkClicked();
                this.Close();
            };
            // The tabs are added first, so they dock last and fill only the space left above the
            // two bottom buttons.
            this.Controls.Add(this.tabs);
            this.Controls.Add(addButton);
            this.Controls.Add(okButton);

            // Created after the tabs and grids exist, because it is handed the finished form.
            this.controller = new MainFormController(this);
        }

        public IEnumerable<CheckScenario1> CheckScenarios1
        {
            // Each set wraps the list in a new BindingSource; the Add button calls AddNew on it.
            set => this.checkScenarios1Grid.DataSource = new BindingSource { DataSource = value };
        }

        public IEnumerable<CheckScenario2> CheckScenarios2
        {
            set => this.checkScenarios2Grid.DataSource = new BindingSource { DataSource = value };
        }

        public IEnumerable<HqScenario1> HqScenarios1
        {
            set => this.hqScenarios1Grid.DataSource = new BindingSource { DataSource = value };
        }

        public IEnumerable<HqScenario2> HqScenarios2
        {
            set => this.hqScenarios2Grid.DataSource = new BindingSource { DataSource = value };
        }

        private void AddTab(string title, DataGridView grid)
        {
            // Mono's grid adds stray items through its own new row, so rows are added with the Add button.
            grid.AllowUserToAddRows = false;
            var page = new TabPage(title);
            page.Controls.Add(grid);
            this.tabs.TabPages.Add(page);
        }
    }
}

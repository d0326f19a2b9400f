namespace nmProjSettings
{
  public partial class iosoModelLinksWithBtnsCtl : System.Windows.Forms.UserControl
  {
        public enum CalculateModes
        {
            SelectedModelOnly,
            SelectedModelWithParents,
            AllModels
        }
        public delegate bool EventHandlerBeforeProjParamCalc(object sender, CalculateModes calcMode);
        public delegate void EventHandlerAfterProjParamCalc(object sender, nmProjInfo.nmProjInfoCls proj, bool success);
        public delegate void EventHandlerShowSafeFilesButtonPressed(object sender);

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.pbOpenModel = new System.Windows.Forms.Button();
            this.pbCalculateAll = new System.Windows.Forms.Button();
            this.pbCalculateModel = new System.Windows.Forms.Button();
            this.pbCalculateLinked = new System.Windows.Forms.Button();
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.lblHeader = new System.Windows.Forms.Label();
            this.modelLinks = new nmProjSettings.iosoModelLinksCtl();
            this.pnlButtons.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.pbOpenModel);
            this.pnlButtons.Controls.Add(this.pbCalculateAll);
            this.pnlButtons.Controls.Add(this.pbCalculateModel);
            this.pnlButtons.Controls.Add(this.pbCalculateLinked);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 241);
            this.pnlButtons.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(858, 30);
            this.pnlButtons.TabIndex = 10;
            // 
            // pbOpenModel
            // 
            this.pbOpenModel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.pbOpenModel.Location = new System.Drawing.Point(556, 2);
            this.pbOpenModel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.pbOpenModel.Name = "pbOpenModel";
            this.pbOpenModel.Size = new System.Drawing.Size(100, 26);
            this.pbOpenModel.TabIndex = 10;
            this.pbOpenModel.Text = "Открыть";
            this.pbOpenModel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.pbOpenModel.UseVisualStyleBackColor = true;
            this.pbOpenModel.Click += new System.EventHandler(this.pbOpenModel_Click);
            // 
            // pbCalculateAll
            // 
            this.pbCalculateAll.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.pbCalculateAll.Image = global::nmProjSettings.Properties.Resources.run_all;
            this.pbCalculateAll.Location = new System.Drawing.Point(450, 2);
            this.pbCalculateAll.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.pbCalculateAll.Name = "pbCalculateAll";
            this.pbCalculateAll.Size = new System.Drawing.Size(100, 26);
            this.pbCalculateAll.TabIndex = 9;
            this.pbCalculateAll.Text = " Проект";
            this.pbCalculateAll.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.pbCalculateAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.pbCalculateAll.UseVisualStyleBackColor = true;
            this.pbCalculateAll.Click += new System.EventHandler(this.pbCalculateAll_Click);
            // 
            // pbCalculateModel
            // 
            this.pbCalculateModel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.pbCalculateModel.Image = global::nmProjSettings.Properties.Resources.CalcSingleModel_16;
            this.pbCalculateModel.Location = new System.Drawing.Point(334, 2);
            this.pbCalculateModel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.pbCalculateModel.Name = "pbCalculateModel";
            this.pbCalculateModel.Size = new System.Drawing.Size(110, 26);
            this.pbCalculateModel.TabIndex = 7;
            this.pbCalculateModel.Text = " Модель";
            this.pbCalculateModel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.pbCalculateModel.UseVisualStyleBackColor = true;
            this.pbCalculateModel.Click += new System.EventHandler(this.pbCalculateModel_Click);
            // 
            // pbCalculateLinked
            // 
            this.pbCalculateLinked.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.pbCalculateLinked.Image = global::nmProjSettings.Properties.Resources.CalcBeforeModel_16;
            this.pbCalculateLinked.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.pbCalculateLinked.Location = new System.Drawing.Point(208, 2);
            this.pbCalculateLinked.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.pbCalculateLinked.Name = "pbCalculateLinked";
            this.pbCalculateLinked.Padding = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.pbCalculateLinked.Size = new System.Drawing.Size(121, 26);
            this.pbCalculateLinked.TabIndex = 8;
            this.pbCalculateLinked.Text = " До + модель";
            this.pbCalculateLinked.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.pbCalculateLinked.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.pbCalculateLinked.UseVisualStyleBackColor = true;
            this.pbCalculateLinked.Click += new System.EventHandler(this.pbCalculateLinked_Click);
            // 
            // pnlHeader
            // 
            this.pnlHeader.Controls.Add(this.lblHeader);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(858, 20);
            this.pnlHeader.TabIndex = 11;
            // 
            // lblHeader
            // 
            this.lblHeader.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblHeader.ForeColor = System.Drawing.Color.White;
            this.lblHeader.Location = new System.Drawing.Point(0, 0);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(858, 20);
            this.lblHeader.TabIndex = 0;
            this.lblHeader.Text = "Заголовок для таблицы с текущими данными";
            this.lblHeader.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // modelLinks
            // 
            this.modelLinks.BackColor = System.Drawing.SystemColors.Window;
            this.modelLinks.CurrentItemId = ((uint)(0u));
            this.modelLinks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.modelLinks.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.modelLinks.ImageList = null;
            this.modelLinks.LeftGridHeader = "Источник";
            this.modelLinks.SetDefaultValues = true;
            this.modelLinks.Location = new System.Drawing.Point(0, 20);
            this.modelLinks.ModeButtonIsPressed = true;
            this.modelLinks.ModeButtonPressedImage = nmProjSettings.Properties.Resources.fix_on;
            this.modelLinks.ModeButtonPressedToolTip = "Автоматически переходить на модель, которая начала расчет.";
            this.modelLinks.ModeButtonReleasedImage = nmProjSettings.Properties.Resources.fix_off;
            this.modelLinks.ModeButtonReleasedToolTip = "Не переходить автоматически на модель, которая начала расчет.";
            this.modelLinks.ModeButtonVisible = false;
            this.modelLinks.Name = "modelLinks";
            this.modelLinks.ProjInfo = null;
            this.modelLinks.ReadOnlyProjSettings = false;
            this.modelLinks.ReadOnlyValues = false;
            this.modelLinks.RightGridHeader = "Получатель";
            this.modelLinks.ShowAllModels = false;
            this.modelLinks.Size = new System.Drawing.Size(858, 221);
            this.modelLinks.TabIndex = 6;
            this.modelLinks.LinkCreated += new nmProjSettings.iosoModelLinksCtl.EventHandlerLinkCreated(this.modelLinks_LinkCreated);
            this.modelLinks.LinkRemoved += new nmProjSettings.iosoModelLinksCtl.EventHandlerLinkRemoved(this.modelLinks_LinkRemoved);
            this.modelLinks.FileLinkChoose += new nmProjSettings.iosoModelLinksCtl.EventHandlerFileLinkChoose(this.modelLinks_FileLinkChoose);
            this.modelLinks.ItemClick += new nmProjSettings.iosoModelLinksCtl.EventHandlerItemClick(this.modelLinks_ItemClick);
            this.modelLinks.CurrentItemChanged += new nmProjSettings.iosoModelDataTableCtl.EventHandlerCurrentItemChanged(this.modelLinks_CurrentItemChanged);
            this.modelLinks.ShowSafeFilesButtonPressed += new System.EventHandler(this.modelLinks_ShowSafeFilesButtonPressed);
            this.modelLinks.ValueEndEdit += new nmProjSettings.iosoModelDataTableCtl.EventHandlerValueEndEdit(this.modelLinks_ValueEndEdit);
            this.modelLinks.ModeChangeRequired += new nmProjSettings.iosoModelDataTableCtl.EventHandlerModeChangeRequired(this.modelLinks_ModeChangeRequired);
            // 
            // iosoModelLinksWithBtnsCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.modelLinks);
            this.Controls.Add(this.pnlHeader);
            this.Controls.Add(this.pnlButtons);
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "iosoModelLinksWithBtnsCtl";
            this.Size = new System.Drawing.Size(858, 271);
            this.pnlButtons.ResumeLayout(false);
            this.pnlHeader.ResumeLayout(false);
            this.ResumeLayout(false);

    }
        #endregion
        public System.Windows.Forms.ImageList ImageList;
        private static bool _calculateIsRunning;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button pbCalculateAll;
        private System.Windows.Forms.Button pbCalculateLinked;
        private System.Windows.Forms.Button pbCalculateModel;
        private iosoModelLinksCtl modelLinks;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.Panel pnlHeader;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.Button pbOpenModel;
        private bool _showCalculateModelButton = true;
        private bool _showCalculateWithPreviousModelsButton = true;
        private bool _showCalculateAllButton = true;
        private bool _showOpenButton = true;
        private bool _showButtons = true;
        private bool _showHeader = true;
    }
}

namespace nmNetworkTools
{
   partial class nmNetPicPreview
   {
      private System.ComponentModel.IContainer components = null;

      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(nmNetPicPreview));
         this.panel3 = new System.Windows.Forms.Panel();
         this.pbRefresh = new System.Windows.Forms.Button();
         this.imageList1 = new System.Windows.Forms.ImageList(this.components);
         this.picBoxPreview = new System.Windows.Forms.PictureBox();
         this.label6 = new System.Windows.Forms.Label();
         this.label7 = new System.Windows.Forms.Label();
         this.toolTip = new System.Windows.Forms.ToolTip(this.components);
         this.webBrowserPreview = new System.Windows.Forms.WebBrowser();
         this.panel3.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.picBoxPreview)).BeginInit();
         this.SuspendLayout();
         // 
         // panel3
         // 
         this.panel3.Controls.Add(this.webBrowserPreview);
         this.panel3.Controls.Add(this.pbRefresh);
         this.panel3.Controls.Add(this.picBoxPreview);
         this.panel3.Controls.Add(this.label6);
         this.panel3.Controls.Add(this.label7);
         this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
         this.panel3.Location = new System.Drawing.Point(0, 0);
         this.panel3.Margin = new System.Windows.Forms.Padding(4);
         this.panel3.Name = "panel3";
         this.panel3.Size = new System.Drawing.Size(457, 336);
         this.panel3.TabIndex = 12;
         // 
         // pbRefresh
         // 
         this.pbRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
         this.pbRefresh.Enabled = false;
         this.pbRefresh.ImageIndex = 0;
         this.pbRefresh.ImageList = this.imageList1;
         this.pbRefresh.Location = new System.Drawing.Point(428, 0);
         this.pbRefresh.Name = "pbRefresh";
         this.pbRefresh.Size = new System.Drawing.Size(26, 27);
         this.pbRefresh.TabIndex = 18;
         this.toolTip.SetToolTip(this.pbRefresh, "Refresh");
         this.pbRefresh.UseVisualStyleBackColor = true;
         this.pbRefresh.Click += new System.EventHandler(this.pbRefresh_Click);
         // 
         // imageList1
         // 
         this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
         this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
         this.imageList1.Images.SetKeyName(0, "Refresh.bmp");
         // 
         // picBoxPreview
         // 
         this.picBoxPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         this.picBoxPreview.Dock = System.Windows.Forms.DockStyle.Fill;
         this.picBoxPreview.Location = new System.Drawing.Point(0, 27);
         this.picBoxPreview.Name = "picBoxPreview";
         this.picBoxPreview.Size = new System.Drawing.Size(457, 309);
         this.picBoxPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
         this.picBoxPreview.TabIndex = 16;
         this.picBoxPreview.TabStop = false;
         this.picBoxPreview.Visible = false;
         // 
         // label6
         // 
         this.label6.Dock = System.Windows.Forms.DockStyle.Top;
         this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
         this.label6.Location = new System.Drawing.Point(0, 0);
         this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
         this.label6.Name = "label6";
         this.label6.Size = new System.Drawing.Size(457, 27);
         this.label6.TabIndex = 15;
         this.label6.Text = "Геометрия";
         this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
         this.label6.UseCompatibleTextRendering = true;
         // 
         // label7
         // 
         this.label7.Dock = System.Windows.Forms.DockStyle.Fill;
         this.label7.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
         this.label7.Location = new System.Drawing.Point(0, 0);
         this.label7.Name = "label7";
         this.label7.Size = new System.Drawing.Size(457, 336);
         this.label7.TabIndex = 17;
         this.label7.Text = "Геометрия не загружена.";
         this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
         // 
         // webBrowserPreview
         // 
         this.webBrowserPreview.Dock = System.Windows.Forms.DockStyle.Fill;
         this.webBrowserPreview.Location = new System.Drawing.Point(0, 27);
         this.webBrowserPreview.MinimumSize = new System.Drawing.Size(20, 20);
         this.webBrowserPreview.Name = "webBrowserPreview";
         this.webBrowserPreview.Size = new System.Drawing.Size(457, 309);
         this.webBrowserPreview.TabIndex = 19;
         // 
         // nmNetPicPreview
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.panel3);
         this.Name = "nmNetPicPreview";
         this.Size = new System.Drawing.Size(457, 336);
         this.panel3.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.picBoxPreview)).EndInit();
         this.ResumeLayout(false);
      }

      private System.Windows.Forms.Panel panel3;
      private System.Windows.Forms.PictureBox picBoxPreview;
      private System.Windows.Forms.Label label6;
      private System.Windows.Forms.Label label7;
      private System.Windows.Forms.Button pbRefresh;
      private System.Windows.Forms.ImageList imageList1;
      private System.Windows.Forms.ToolTip toolTip;
      private System.Windows.Forms.WebBrowser webBrowserPreview;
   }
}

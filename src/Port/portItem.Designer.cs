namespace MacroCtrl.Port
{
    partial class portItem
    {
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(portItem));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.rdbUnused = new System.Windows.Forms.RadioButton();
            this.rdbIn = new System.Windows.Forms.RadioButton();
            this.rdbOut = new System.Windows.Forms.RadioButton();
            this.chkPU = new System.Windows.Forms.CheckBox();
            this.chkNch = new System.Windows.Forms.CheckBox();
            this.chk1 = new System.Windows.Forms.CheckBox();
            this.chkChgIO = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.errPvdPin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errPvdInt)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // errPvdPin
            // 
            resources.ApplyResources(this.errPvdPin, "errPvdPin");
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.flowLayoutPanel1);
            this.groupBox1.Name = "groupBox1";
            this.helpProvider.SetShowHelp(this.groupBox1, ((bool)(resources.GetObject("groupBox1.ShowHelp"))));
            this.groupBox1.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.rdbUnused);
            this.flowLayoutPanel1.Controls.Add(this.rdbIn);
            this.flowLayoutPanel1.Controls.Add(this.rdbOut);
            this.flowLayoutPanel1.Controls.Add(this.chkPU);
            this.flowLayoutPanel1.Controls.Add(this.chkNch);
            this.flowLayoutPanel1.Controls.Add(this.chk1);
            this.flowLayoutPanel1.Controls.Add(this.chkChgIO);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.helpProvider.SetShowHelp(this.flowLayoutPanel1, ((bool)(resources.GetObject("flowLayoutPanel1.ShowHelp"))));
            this.flowLayoutPanel1.TabStop = true;
            // 
            // rdbUnused
            // 
            resources.ApplyResources(this.rdbUnused, "rdbUnused");
            this.rdbUnused.Checked = true;
            this.rdbUnused.Name = "rdbUnused";
            this.helpProvider.SetShowHelp(this.rdbUnused, ((bool)(resources.GetObject("rdbUnused.ShowHelp"))));
            this.rdbUnused.TabStop = true;
            this.rdbUnused.CheckedChanged += new System.EventHandler(this.rdbUnused_CheckedChanged);
            // 
            // rdbIn
            // 
            resources.ApplyResources(this.rdbIn, "rdbIn");
            this.rdbIn.Name = "rdbIn";
            this.helpProvider.SetShowHelp(this.rdbIn, ((bool)(resources.GetObject("rdbIn.ShowHelp"))));
            this.rdbIn.CheckedChanged += new System.EventHandler(this.rdbIn_CheckedChanged);
            // 
            // rdbOut
            // 
            resources.ApplyResources(this.rdbOut, "rdbOut");
            this.rdbOut.Name = "rdbOut";
            this.helpProvider.SetShowHelp(this.rdbOut, ((bool)(resources.GetObject("rdbOut.ShowHelp"))));
            this.rdbOut.CheckedChanged += new System.EventHandler(this.rdbOut_CheckedChanged);
            // 
            // chkPU
            // 
            resources.ApplyResources(this.chkPU, "chkPU");
            this.chkPU.Name = "chkPU";
            this.helpProvider.SetShowHelp(this.chkPU, ((bool)(resources.GetObject("chkPU.ShowHelp"))));
            this.chkPU.CheckedChanged += new System.EventHandler(this.chkPU_CheckedChanged);
            // 
            // chkNch
            // 
            resources.ApplyResources(this.chkNch, "chkNch");
            this.chkNch.Name = "chkNch";
            this.helpProvider.SetShowHelp(this.chkNch, ((bool)(resources.GetObject("chkNch.ShowHelp"))));
            // 
            // chk1
            // 
            resources.ApplyResources(this.chk1, "chk1");
            this.chk1.Name = "chk1";
            this.helpProvider.SetShowHelp(this.chk1, ((bool)(resources.GetObject("chk1.ShowHelp"))));
            // 
            // chkChgIO
            // 
            resources.ApplyResources(this.chkChgIO, "chkChgIO");
            this.chkChgIO.Name = "chkChgIO";
            this.helpProvider.SetShowHelp(this.chkChgIO, ((bool)(resources.GetObject("chkChgIO.ShowHelp"))));
            this.chkChgIO.CheckedChanged += new System.EventHandler(this.chkChgIO_CheckedChanged);
            // 
            // portItem
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "portItem";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            ((System.ComponentModel.ISupportInitialize)(this.errPvdPin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errPvdInt)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        [Common.MacroAttribute( Setting="Unuse = true" )]
        private System.Windows.Forms.RadioButton rdbUnused;
        [Common.MacroAttribute( Pin="#m", Setting="Used as = Input" )]
        private System.Windows.Forms.RadioButton rdbIn;
        [Common.MacroAttribute( Pin="#m", Setting="Used as = Output" )]
        private System.Windows.Forms.RadioButton rdbOut;
        [Common.MacroAttribute( Setting="Output 1 = Yes|Output 1 = No" )]
        private System.Windows.Forms.CheckBox chk1;
        [Common.MacroAttribute( Setting="Pull up = Yes|Pull up = No" )]
        private System.Windows.Forms.CheckBox chkPU;
        [Common.MacroAttribute( Fun="PORT_Change#mInput,PORT_Change#mOutput", Setting="Change IO = Yes|Change IO = No" )]
        private System.Windows.Forms.CheckBox chkChgIO;
        private System.Windows.Forms.CheckBox chkNch;
    }
}

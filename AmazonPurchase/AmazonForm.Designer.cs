namespace AmazonPurchase
{
    partial class AmazonForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.amazonBrowser = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // amazonBrowser
            // 
            this.amazonBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.amazonBrowser.IsWebBrowserContextMenuEnabled = false;
            this.amazonBrowser.Location = new System.Drawing.Point(0, 0);
            this.amazonBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.amazonBrowser.Name = "amazonBrowser";
            this.amazonBrowser.ScriptErrorsSuppressed = true;
            this.amazonBrowser.Size = new System.Drawing.Size(784, 562);
            this.amazonBrowser.TabIndex = 0;
            this.amazonBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.amazonBrowser_DocumentCompleted);
            // 
            // AmazonForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Controls.Add(this.amazonBrowser);
            this.Name = "AmazonForm";
            this.Opacity = 0;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Buy on Amazon";
            this.Load += new System.EventHandler(this.AmazonForm_Load);
            this.Shown += new System.EventHandler(this.AmazonForm_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AmazonForm_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.WebBrowser amazonBrowser;

    }
}

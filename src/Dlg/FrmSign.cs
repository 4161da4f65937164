/*
 * Dialog that shows a PDF file read-only in an embedded reader control that fills the window. A
 * caller creates it, calls SetViewOnlyPdf with the path and then shows it. The title takes the
 * file name, and a failed open only raises a message box. Closing the window closes the document
 * in the control.
 */
using System;
using System.Windows.Forms;
using AxiWebPDF;

namespace ZBTools.Dlg
{
    /// <summary>
    /// PDF查看（签章）窗口
    /// </summary>
    public class FrmSign : System.Windows.Forms.Form
    {
        private AxPDFReader axPDFReader;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public FrmSign()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 只读方式查看PDF
        /// </summary>
        public void SetViewOnlyPdf(string strPdfPath)
        {
            this.Text = "查看PDF文件：" + System.IO.Path.GetFileName(strPdfPath);
            // A failed open only shows a message; the window stays usable and is shown empty by
            // the caller.
            if (!axPDFReader.WebOpenLocalFile(strPdfPath))
            {
                MessageBox.Show("打开PDF文件失败！");
            }
        }

        private void FrmSign_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closes the document held by the reader control when the window closes.
            axPDFReader.WebClose();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.axPDFReader = new AxiWebPDF.AxPDFReader();
            this.SuspendLayout();
            // 
            // axPDFReader
            // 
            this.axPDFReader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axPDFReader.Name = "axPDFReader";
            this.axPDFReader.TabIndex = 0;
            // 
            // FrmSign
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.axPDFReader);
            this.Name = "FrmSign";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "查看PDF文件";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmSign_FormClosed);
            this.ResumeLayout(false);
        }
        #endregion
    }
}

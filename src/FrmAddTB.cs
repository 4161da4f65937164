/*
 * Dialog that collects a ZB file, an optional Dy file, an output folder and a name, checks them,
 * and hands the resulting .YQTF path to the main form. Choosing the ZB file fills in a default
 * folder and name. Confirming runs every check in order and stops at the first failure with a
 * message. Only when all checks pass does it call g_FrmTB.AddNewTBProject and then, if a Dy file
 * was given, AddDayi.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ZBTools.BLL;
using XmlTools;

namespace ZBTools
{
    /// <summary>
    /// Summary description for FrmAddTB.
    /// </summary>
    public class FrmAddTB : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtZBFile;
        private System.Windows.Forms.Button btnSelZBFile;
        private System.Windows.Forms.OpenFileDialog openDlg;
        private System.Windows.Forms.FolderBrowserDialog folderDialog;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtTBFolder;
        private System.Windows.Forms.Button btnSelTBFolder;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtTBFileName;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnConfirm;
        private System.Windows.Forms.Label lblLastDy;
        private System.Windows.Forms.TextBox txtDyFile;
        private System.Windows.Forms.Button btnSelDyFile;

        /// <summary>
        /// Set by the opener before showing the dialog; when null, confirming skips both calls and
        /// just closes.
        /// </summary>
        public TBFrm g_FrmTB = null;		//主窗体


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public FrmAddTB()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        private void btnSelZBFile_Click(object sender, EventArgs e)
        {
            string strZBPath = string.Empty;
            openDlg.Title = "请选择招标文件";
            openDlg.Filter = "招标文件(*.QGCNZF)|*.QGCNZF";
            openDlg.Multiselect = false;
            // Cancelling the file dialog leaves all text boxes unchanged.
            if (DialogResult.OK != openDlg.ShowDialog()) return;

            // Files failing the XML check are rejected before any field is touched.
            if (!XmlHelper.IsXmlFile(openDlg.FileName))
            {
                //文件不完整
                MessageBox.Show("招标文件不完整，请检查招标文件或重新下载招标文件！");
                return;
            }
            strZBPath = openDlg.FileName;
            txtZBFile.Text = strZBPath;
            string fileName = System.IO.Path.GetFileNameWithoutExtension(openDlg.FileName);
            // IndexOf > 0 keeps names that start with '_' whole; otherwise everything from the
            // first '_' is cut, so "ABC_2" becomes "ABC".
            if (fileName.IndexOf('_') > 0) //如果包含答疑节点
            {
                fileName = fileName.Substring(0, fileName.IndexOf('_'));
            }
            // Appends "_投标_" and a six-digit yyMMdd stamp, which is the yyyyMMdd string with its
            // first two characters dropped.
            fileName = fileName + "_投标_" + DateTime.Now.ToString("yyyyMMdd").Substring(2);
            txtTBFileName.Text = fileName;
            //投标直接保存至招标文件目录
            txtTBFolder.Text = System.IO.Path.GetDirectoryName(strZBPath);
        }

        private void btnSelDyFile_Click(object sender, EventArgs e)
        {
            openDlg.Title = "请选择答疑文件";
            openDlg.Filter = "答疑文件(*.QGCNCF)|*.QGCNCF";
            openDlg.Multiselect = false;
            if (DialogResult.OK != openDlg.ShowDialog()) return;

            // Same XML check as for the ZB file; on failure the Dy box keeps its previous value.
            if (!XmlHelper.IsXmlFile(openDlg.FileName))
            {
                //文件不完整
                MessageBox.Show("答疑文件不完整，请检查答疑文件或重新下载答疑文件！");
                return;
            }
            txtDyFile.Text = openDlg.FileName;
        }

        private void btnSelTBFolder_Click(object sender, EventArgs e)
        {
            if (DialogResult.OK != folderDialog.ShowDialog()) return;
            txtTBFolder.Text = folderDialog.SelectedPath;
        }


        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnConfirm_Click(object sender, EventArgs e)
        {
            string zbFile = txtZBFile.Text;
            string tbFolder = txtTBFolder.Text;
            string dyFile = txtDyFile.Text;
            string tbFileName = txtTBFileName.Text.Trim();
            // Checks run in screen order: ZB file, Dy match, folder, then name.
            if (zbFile == "")
            {
                MessageBox.Show("请选择招标文件！");
                return;
            }
            // A Dy file is optional; when given, its BiaoDuanNo must equal the ZB file's, compared
            // as exact strings.
            if (dyFile != "")
            {
                string zbCode = XmlHelper.GetValueByXmlTextReader(zbFile, "BiaoDuanNo");
                string dyCode = XmlHelper.GetValueByXmlTextReader(dyFile, "BiaoDuanNo");

                //判断文件是否一致
                if (zbCode != dyCode)
                {
                    MessageBox.Show("招标文件和答疑文件中的标段编号不一致，请检查！");
                    return;
                }
            }
            if (tbFolder == "")
            {
                MessageBox.Show("请选择投标文件保存目录！");
                return;
            }
            if (tbFileName == "")
            {
                MessageBox.Show("请输入投标文件名称！");
                return;
            }
            // Checked on the trimmed name, so leading or trailing spaces never reach the file
            // name.
            string[] _forbiddenChars = { "\\", "/", ":", "*", "?", "\"", "<", ">", "|" };
            foreach (string c in _forbiddenChars)
            {
                if (tbFileName.IndexOf(c) >= 0)
                {
                    MessageBox.Show("投标文件名称不能包含：\\ / : * ？ \" < > |等特殊字符，请重新输入有效文件名！");
                    return;
                }
            }
            string strVersion = XmlHelper.GetValueByXmlTextReader(zbFile, "Version");
            // Only the version strings "3.0" and "4.0" pass; anything else, including an empty
            // string, is refused.
            if (strVersion != "3.0" && strVersion != "4.0")
            {
                MessageBox.Show("当前招标文件版本是旧版本，请使用旧版本投标工具打开此工程文件！");
                return;
            }

            // .YQTF is appended to the typed name, e.g. folder D:\p and name ABC_投标 give
            // D:\p\ABC_投标.YQTF.
            string tbFile = System.IO.Path.Combine(tbFolder, tbFileName + ".YQTF");

            // The dialog is hidden before the main form does its work, and closed afterwards.
            this.Visible = false;

            if (g_FrmTB != null)
                g_FrmTB.AddNewTBProject(zbFile, tbFile);

            // The Dy file is added only after the project has been created, and only when a main
            // form is set.
            if (g_FrmTB != null && dyFile != "")
            {
                g_FrmTB.AddDayi(dyFile);
            }

            this.Close();
            base.Dispose();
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
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtZBFile = new System.Windows.Forms.TextBox();
            this.btnSelZBFile = new System.Windows.Forms.Button();
            this.openDlg = new System.Windows.Forms.OpenFileDialog();
            this.folderDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.label2 = new System.Windows.Forms.Label();
            this.txtTBFolder = new System.Windows.Forms.TextBox();
            this.btnSelTBFolder = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.txtTBFileName = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnConfirm = new System.Windows.Forms.Button();
            this.lblLastDy = new System.Windows.Forms.Label();
            this.txtDyFile = new System.Windows.Forms.TextBox();
            this.btnSelDyFile = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(45, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "选择招标文件：";
            // 
            // txtZBFile
            // 
            this.txtZBFile.Location = new System.Drawing.Point(147, 27);
            this.txtZBFile.Name = "txtZBFile";
            this.txtZBFile.ReadOnly = true;
            this.txtZBFile.Size = new System.Drawing.Size(408, 21);
            this.txtZBFile.TabIndex = 1;
            // 
            // btnSelZBFile
            // 
            this.btnSelZBFile.Location = new System.Drawing.Point(571, 25);
            this.btnSelZBFile.Name = "btnSelZBFile";
            this.btnSelZBFile.Size = new System.Drawing.Size(72, 23);
            this.btnSelZBFile.TabIndex = 2;
            this.btnSelZBFile.Text = "选择";
            this.btnSelZBFile.UseVisualStyleBackColor = true;
            this.btnSelZBFile.Click += new System.EventHandler(this.btnSelZBFile_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(21, 67);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(113, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "选择投标保存目录：";
            // 
            // txtTBFolder
            // 
            this.txtTBFolder.Location = new System.Drawing.Point(147, 64);
            this.txtTBFolder.Name = "txtTBFolder";
            this.txtTBFolder.ReadOnly = true;
            this.txtTBFolder.Size = new System.Drawing.Size(408, 21);
            this.txtTBFolder.TabIndex = 4;
            // 
            // btnSelTBFolder
            // 
            this.btnSelTBFolder.Location = new System.Drawing.Point(571, 62);
            this.btnSelTBFolder.Name = "btnSelTBFolder";
            this.btnSelTBFolder.Size = new System.Drawing.Size(72, 23);
            this.btnSelTBFolder.TabIndex = 5;
            this.btnSelTBFolder.Text = "选择";
            this.btnSelTBFolder.UseVisualStyleBackColor = true;
            this.btnSelTBFolder.Click += new System.EventHandler(this.btnSelTBFolder_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 160);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(113, 12);
            this.label3.TabIndex = 6;
            this.label3.Text = "输入投标工程名称：";
            // 
            // txtTBFileName
            // 
            this.txtTBFileName.Location = new System.Drawing.Point(147, 151);
            this.txtTBFileName.Name = "txtTBFileName";
            this.txtTBFileName.Size = new System.Drawing.Size(408, 21);
            this.txtTBFileName.TabIndex = 7;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(480, 188);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnConfirm
            // 
            this.btnConfirm.Location = new System.Drawing.Point(328, 188);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(75, 23);
            this.btnConfirm.TabIndex = 9;
            this.btnConfirm.Text = "确定";
            this.btnConfirm.UseVisualStyleBackColor = true;
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
            // 
            // lblLastDy
            // 
            this.lblLastDy.AutoSize = true;
            this.lblLastDy.Location = new System.Drawing.Point(21, 111);
            this.lblLastDy.Name = "lblLastDy";
            this.lblLastDy.Size = new System.Drawing.Size(113, 12);
            this.lblLastDy.TabIndex = 17;
            this.lblLastDy.Text = "选择最新答疑文件：";
            // 
            // txtDyFile
            // 
            this.txtDyFile.Location = new System.Drawing.Point(147, 108);
            this.txtDyFile.Name = "txtDyFile";
            this.txtDyFile.ReadOnly = true;
            this.txtDyFile.Size = new System.Drawing.Size(408, 21);
            this.txtDyFile.TabIndex = 18;
            // 
            // btnSelDyFile
            // 
            this.btnSelDyFile.Location = new System.Drawing.Point(571, 106);
            this.btnSelDyFile.Name = "btnSelDyFile";
            this.btnSelDyFile.Size = new System.Drawing.Size(72, 23);
            this.btnSelDyFile.TabIndex = 19;
            this.btnSelDyFile.Text = "选择";
            this.btnSelDyFile.UseVisualStyleBackColor = true;
            this.btnSelDyFile.Click += new System.EventHandler(this.btnSelDyFile_Click);
            // 
            // FrmAddTB
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(672, 237);
            this.Controls.Add(this.btnSelDyFile);
            this.Controls.Add(this.txtDyFile);
            this.Controls.Add(this.lblLastDy);
            this.Controls.Add(this.btnConfirm);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.txtTBFileName);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnSelTBFolder);
            this.Controls.Add(this.txtTBFolder);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnSelZBFile);
            this.Controls.Add(this.txtZBFile);
            this.Controls.Add(this.label1);
            this.Name = "FrmAddTB";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "新建工程";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

namespace Chocoat.DccSupport
{
    partial class Form1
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
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.rbUdp = new System.Windows.Forms.RadioButton();
            this.rbTcp = new System.Windows.Forms.RadioButton();
            this.chkAutoPort = new System.Windows.Forms.CheckBox();
            this.btnAddMapping = new System.Windows.Forms.Button();
            this.numPort = new System.Windows.Forms.NumericUpDown();
            this.numLeaseDuration = new System.Windows.Forms.NumericUpDown();
            this.cmbServerList = new System.Windows.Forms.ComboBox();
            this.btnReload = new System.Windows.Forms.Button();
            this.txtChocoaNat = new System.Windows.Forms.TextBox();
            this.btnChocoaNat = new System.Windows.Forms.Button();
            this.txtWan = new System.Windows.Forms.TextBox();
            this.btnWan = new System.Windows.Forms.Button();
            this.dgvPortMapping = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumnRemoteAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumnIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewButtonColumnDelete = new System.Windows.Forms.DataGridViewButtonColumn();
            this.dataGridViewTextBoxColumnNewPortMappingDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumnNewLeaseDuration = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumnNewInternalClient = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumnNewInternalPort = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumnNewRemoteHost = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumnNewExternalPort = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumnNewProtocol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumnNewEnabled = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.compChocoat = new ChocoatComponents(this.components);
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label6 = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox groupBox1 = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label7 = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox groupBox2 = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label label11 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label9 = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox groupBox3 = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label label8 = new System.Windows.Forms.Label();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPort)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLeaseDuration)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPortMapping)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.compChocoat)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            label1.Location = new System.Drawing.Point(6, 15);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(236, 30);
            label1.TabIndex = 0;
            label1.Text = "ちょこ＠を利用して、ちょこあで、DCC Sendをするための設定をしてくれます。";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(12, 57);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(139, 12);
            label2.TabIndex = 0;
            label2.Text = "ちょこ＠が繋がってるサーバー";
            // 
            // label3
            // 
            label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            label3.Location = new System.Drawing.Point(6, 45);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(236, 77);
            label3.TabIndex = 1;
            label3.Text = "*ちょこ＠は一度にちょこあの１スレッドしか、管理出来ないです。サーバーが違う時はあきらめるです。\r\nまたは、ちょこあを起動する時に、[ファイル]-[サーバーを選択して接続]でつなぐです。これだと、１つしかスレッド起きないです。";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(12, 136);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(72, 12);
            label4.TabIndex = 3;
            label4.Text = "ちょこあのNAT";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(12, 207);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(66, 12);
            label6.TabIndex = 6;
            label6.Text = "WANアドレス";
            // 
            // groupBox1
            // 
            groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            groupBox1.Controls.Add(label5);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(label3);
            groupBox1.Location = new System.Drawing.Point(202, 12);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(248, 258);
            groupBox1.TabIndex = 9;
            groupBox1.TabStop = false;
            groupBox1.Text = "説明";
            // 
            // label5
            // 
            label5.Location = new System.Drawing.Point(6, 139);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(236, 48);
            label5.TabIndex = 2;
            label5.Text = "ちょこあのNATと、下のWANアドレス、ポートマップが一致しているときは、DCC SENDは使えるです。";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(72, 48);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(55, 12);
            label7.TabIndex = 2;
            label7.Text = "リース期間";
            // 
            // groupBox2
            // 
            groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            groupBox2.Controls.Add(label11);
            groupBox2.Controls.Add(this.txtDescription);
            groupBox2.Controls.Add(this.label10);
            groupBox2.Controls.Add(label9);
            groupBox2.Controls.Add(groupBox3);
            groupBox2.Controls.Add(label8);
            groupBox2.Controls.Add(this.chkAutoPort);
            groupBox2.Controls.Add(this.btnAddMapping);
            groupBox2.Controls.Add(this.numPort);
            groupBox2.Controls.Add(label7);
            groupBox2.Controls.Add(this.numLeaseDuration);
            groupBox2.Location = new System.Drawing.Point(13, 432);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(437, 152);
            groupBox2.TabIndex = 11;
            groupBox2.TabStop = false;
            groupBox2.Text = "ちょこ＠を使って、ポートマップとNATをつける";
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new System.Drawing.Point(98, 74);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(29, 12);
            label11.TabIndex = 4;
            label11.Text = "説明";
            // 
            // txtDescription
            // 
            this.txtDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDescription.Location = new System.Drawing.Point(133, 71);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(298, 19);
            this.txtDescription.TabIndex = 5;
            this.txtDescription.Text = "Chocoat Open";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(203, 48);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(17, 12);
            this.label10.TabIndex = 8;
            this.label10.Text = "秒";
            // 
            // label9
            // 
            label9.Location = new System.Drawing.Point(226, 48);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(189, 17);
            label9.TabIndex = 9;
            label9.Text = "*0だと無制限です。";
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(this.rbUdp);
            groupBox3.Controls.Add(this.rbTcp);
            groupBox3.Location = new System.Drawing.Point(133, 102);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new System.Drawing.Size(121, 43);
            groupBox3.TabIndex = 6;
            groupBox3.TabStop = false;
            groupBox3.Text = "プロトコル";
            // 
            // rbUdp
            // 
            this.rbUdp.AutoSize = true;
            this.rbUdp.Location = new System.Drawing.Point(60, 18);
            this.rbUdp.Name = "rbUdp";
            this.rbUdp.Size = new System.Drawing.Size(46, 16);
            this.rbUdp.TabIndex = 1;
            this.rbUdp.Text = "UDP";
            this.rbUdp.UseVisualStyleBackColor = true;
            // 
            // rbTcp
            // 
            this.rbTcp.AutoSize = true;
            this.rbTcp.Checked = true;
            this.rbTcp.Location = new System.Drawing.Point(9, 18);
            this.rbTcp.Name = "rbTcp";
            this.rbTcp.Size = new System.Drawing.Size(45, 16);
            this.rbTcp.TabIndex = 0;
            this.rbTcp.TabStop = true;
            this.rbTcp.Text = "TCP";
            this.rbTcp.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            label8.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            label8.Location = new System.Drawing.Point(226, 15);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(205, 33);
            label8.TabIndex = 7;
            label8.Text = "*探す時は、この番号以降です。\r\n\u3000それ以外は、このポートを追加するです。";
            // 
            // chkAutoPort
            // 
            this.chkAutoPort.AutoSize = true;
            this.chkAutoPort.Checked = true;
            this.chkAutoPort.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAutoPort.Location = new System.Drawing.Point(6, 18);
            this.chkAutoPort.Name = "chkAutoPort";
            this.chkAutoPort.Size = new System.Drawing.Size(121, 16);
            this.chkAutoPort.TabIndex = 0;
            this.chkAutoPort.Text = "あいてるポートを探す";
            this.chkAutoPort.UseVisualStyleBackColor = true;
            // 
            // btnAddMapping
            // 
            this.btnAddMapping.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddMapping.Location = new System.Drawing.Point(281, 119);
            this.btnAddMapping.Name = "btnAddMapping";
            this.btnAddMapping.Size = new System.Drawing.Size(150, 26);
            this.btnAddMapping.TabIndex = 10;
            this.btnAddMapping.Text = "ポートマップを追加する";
            this.btnAddMapping.UseVisualStyleBackColor = true;
            this.btnAddMapping.Click += new System.EventHandler(this.btnAddMapping_Click);
            // 
            // numPort
            // 
            this.numPort.Location = new System.Drawing.Point(133, 17);
            this.numPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numPort.Name = "numPort";
            this.numPort.Size = new System.Drawing.Size(64, 19);
            this.numPort.TabIndex = 1;
            this.numPort.Value = new decimal(new int[] {
            6660,
            0,
            0,
            0});
            // 
            // numLeaseDuration
            // 
            this.numLeaseDuration.Location = new System.Drawing.Point(133, 46);
            this.numLeaseDuration.Maximum = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.numLeaseDuration.Name = "numLeaseDuration";
            this.numLeaseDuration.Size = new System.Drawing.Size(64, 19);
            this.numLeaseDuration.TabIndex = 3;
            // 
            // cmbServerList
            // 
            this.cmbServerList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbServerList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbServerList.FormattingEnabled = true;
            this.cmbServerList.Location = new System.Drawing.Point(14, 72);
            this.cmbServerList.Name = "cmbServerList";
            this.cmbServerList.Size = new System.Drawing.Size(182, 20);
            this.cmbServerList.TabIndex = 1;
            // 
            // btnReload
            // 
            this.btnReload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnReload.Location = new System.Drawing.Point(75, 98);
            this.btnReload.Name = "btnReload";
            this.btnReload.Size = new System.Drawing.Size(121, 23);
            this.btnReload.TabIndex = 2;
            this.btnReload.Text = "ちょこあを再検索";
            this.btnReload.UseVisualStyleBackColor = true;
            this.btnReload.Click += new System.EventHandler(this.btnReload_Click);
            // 
            // txtChocoaNat
            // 
            this.txtChocoaNat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtChocoaNat.Location = new System.Drawing.Point(14, 151);
            this.txtChocoaNat.Name = "txtChocoaNat";
            this.txtChocoaNat.ReadOnly = true;
            this.txtChocoaNat.Size = new System.Drawing.Size(182, 19);
            this.txtChocoaNat.TabIndex = 4;
            // 
            // btnChocoaNat
            // 
            this.btnChocoaNat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnChocoaNat.Location = new System.Drawing.Point(73, 176);
            this.btnChocoaNat.Name = "btnChocoaNat";
            this.btnChocoaNat.Size = new System.Drawing.Size(123, 23);
            this.btnChocoaNat.TabIndex = 5;
            this.btnChocoaNat.Text = "NATを取り直し";
            this.btnChocoaNat.UseVisualStyleBackColor = true;
            this.btnChocoaNat.Click += new System.EventHandler(this.btnChocoaNat_Click);
            // 
            // txtWan
            // 
            this.txtWan.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtWan.Location = new System.Drawing.Point(14, 222);
            this.txtWan.Name = "txtWan";
            this.txtWan.ReadOnly = true;
            this.txtWan.Size = new System.Drawing.Size(182, 19);
            this.txtWan.TabIndex = 7;
            // 
            // btnWan
            // 
            this.btnWan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnWan.Location = new System.Drawing.Point(54, 247);
            this.btnWan.Name = "btnWan";
            this.btnWan.Size = new System.Drawing.Size(142, 23);
            this.btnWan.TabIndex = 8;
            this.btnWan.Text = "WANアドレスの取り直し";
            this.btnWan.UseVisualStyleBackColor = true;
            this.btnWan.Click += new System.EventHandler(this.btnWan_Click);
            // 
            // dgvPortMapping
            // 
            this.dgvPortMapping.AllowUserToAddRows = false;
            this.dgvPortMapping.AllowUserToDeleteRows = false;
            this.dgvPortMapping.AllowUserToOrderColumns = true;
            this.dgvPortMapping.AllowUserToResizeRows = false;
            this.dgvPortMapping.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvPortMapping.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dgvPortMapping.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvPortMapping.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumnRemoteAddress,
            this.dataGridViewTextBoxColumnIndex,
            this.dataGridViewButtonColumnDelete,
            this.dataGridViewTextBoxColumnNewPortMappingDescription,
            this.dataGridViewTextBoxColumnNewLeaseDuration,
            this.dataGridViewTextBoxColumnNewInternalClient,
            this.dataGridViewTextBoxColumnNewInternalPort,
            this.dataGridViewTextBoxColumnNewRemoteHost,
            this.dataGridViewTextBoxColumnNewExternalPort,
            this.dataGridViewTextBoxColumnNewProtocol,
            this.dataGridViewTextBoxColumnNewEnabled});
            this.dgvPortMapping.Location = new System.Drawing.Point(14, 276);
            this.dgvPortMapping.MultiSelect = false;
            this.dgvPortMapping.Name = "dgvPortMapping";
            this.dgvPortMapping.ReadOnly = true;
            this.dgvPortMapping.RowHeadersVisible = false;
            this.dgvPortMapping.RowTemplate.Height = 21;
            this.dgvPortMapping.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvPortMapping.Size = new System.Drawing.Size(436, 150);
            this.dgvPortMapping.TabIndex = 10;
            this.dgvPortMapping.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvPortMapping_CellContentClick);
            // 
            // dataGridViewTextBoxColumnRemoteAddress
            // 
            this.dataGridViewTextBoxColumnRemoteAddress.DataPropertyName = "RemoteAddress";
            this.dataGridViewTextBoxColumnRemoteAddress.HeaderText = "uPnP";
            this.dataGridViewTextBoxColumnRemoteAddress.Name = "dataGridViewTextBoxColumnRemoteAddress";
            this.dataGridViewTextBoxColumnRemoteAddress.ReadOnly = true;
            this.dataGridViewTextBoxColumnRemoteAddress.Width = 56;
            // 
            // dataGridViewTextBoxColumnIndex
            // 
            this.dataGridViewTextBoxColumnIndex.DataPropertyName = "Index";
            this.dataGridViewTextBoxColumnIndex.HeaderText = "Index";
            this.dataGridViewTextBoxColumnIndex.Name = "dataGridViewTextBoxColumnIndex";
            this.dataGridViewTextBoxColumnIndex.ReadOnly = true;
            this.dataGridViewTextBoxColumnIndex.Width = 57;
            // 
            // dataGridViewButtonColumnDelete
            // 
            this.dataGridViewButtonColumnDelete.HeaderText = "";
            this.dataGridViewButtonColumnDelete.Name = "dataGridViewButtonColumnDelete";
            this.dataGridViewButtonColumnDelete.ReadOnly = true;
            this.dataGridViewButtonColumnDelete.Text = "削除";
            this.dataGridViewButtonColumnDelete.ToolTipText = "この行を削除するです。";
            this.dataGridViewButtonColumnDelete.UseColumnTextForButtonValue = true;
            this.dataGridViewButtonColumnDelete.Width = 5;
            // 
            // dataGridViewTextBoxColumnNewPortMappingDescription
            // 
            this.dataGridViewTextBoxColumnNewPortMappingDescription.DataPropertyName = "NewPortMappingDescription";
            this.dataGridViewTextBoxColumnNewPortMappingDescription.HeaderText = "説明";
            this.dataGridViewTextBoxColumnNewPortMappingDescription.Name = "dataGridViewTextBoxColumnNewPortMappingDescription";
            this.dataGridViewTextBoxColumnNewPortMappingDescription.ReadOnly = true;
            this.dataGridViewTextBoxColumnNewPortMappingDescription.Width = 54;
            // 
            // dataGridViewTextBoxColumnNewLeaseDuration
            // 
            this.dataGridViewTextBoxColumnNewLeaseDuration.DataPropertyName = "NewLeaseDuration";
            this.dataGridViewTextBoxColumnNewLeaseDuration.HeaderText = "リース期間";
            this.dataGridViewTextBoxColumnNewLeaseDuration.Name = "dataGridViewTextBoxColumnNewLeaseDuration";
            this.dataGridViewTextBoxColumnNewLeaseDuration.ReadOnly = true;
            this.dataGridViewTextBoxColumnNewLeaseDuration.Width = 80;
            // 
            // dataGridViewTextBoxColumnNewInternalClient
            // 
            this.dataGridViewTextBoxColumnNewInternalClient.DataPropertyName = "NewInternalClient";
            this.dataGridViewTextBoxColumnNewInternalClient.HeaderText = "クライアントIP";
            this.dataGridViewTextBoxColumnNewInternalClient.Name = "dataGridViewTextBoxColumnNewInternalClient";
            this.dataGridViewTextBoxColumnNewInternalClient.ReadOnly = true;
            this.dataGridViewTextBoxColumnNewInternalClient.Width = 91;
            // 
            // dataGridViewTextBoxColumnNewInternalPort
            // 
            this.dataGridViewTextBoxColumnNewInternalPort.DataPropertyName = "NewInternalPort";
            this.dataGridViewTextBoxColumnNewInternalPort.HeaderText = "内部ポート";
            this.dataGridViewTextBoxColumnNewInternalPort.Name = "dataGridViewTextBoxColumnNewInternalPort";
            this.dataGridViewTextBoxColumnNewInternalPort.ReadOnly = true;
            this.dataGridViewTextBoxColumnNewInternalPort.Width = 82;
            // 
            // dataGridViewTextBoxColumnNewRemoteHost
            // 
            this.dataGridViewTextBoxColumnNewRemoteHost.DataPropertyName = "NewRemoteHost";
            this.dataGridViewTextBoxColumnNewRemoteHost.HeaderText = "リモートホスト";
            this.dataGridViewTextBoxColumnNewRemoteHost.Name = "dataGridViewTextBoxColumnNewRemoteHost";
            this.dataGridViewTextBoxColumnNewRemoteHost.ReadOnly = true;
            this.dataGridViewTextBoxColumnNewRemoteHost.Width = 91;
            // 
            // dataGridViewTextBoxColumnNewExternalPort
            // 
            this.dataGridViewTextBoxColumnNewExternalPort.DataPropertyName = "NewExternalPort";
            this.dataGridViewTextBoxColumnNewExternalPort.HeaderText = "外部ポート";
            this.dataGridViewTextBoxColumnNewExternalPort.Name = "dataGridViewTextBoxColumnNewExternalPort";
            this.dataGridViewTextBoxColumnNewExternalPort.ReadOnly = true;
            this.dataGridViewTextBoxColumnNewExternalPort.Width = 82;
            // 
            // dataGridViewTextBoxColumnNewProtocol
            // 
            this.dataGridViewTextBoxColumnNewProtocol.DataPropertyName = "NewProtocol";
            this.dataGridViewTextBoxColumnNewProtocol.HeaderText = "プロトコル";
            this.dataGridViewTextBoxColumnNewProtocol.Name = "dataGridViewTextBoxColumnNewProtocol";
            this.dataGridViewTextBoxColumnNewProtocol.ReadOnly = true;
            this.dataGridViewTextBoxColumnNewProtocol.Width = 74;
            // 
            // dataGridViewTextBoxColumnNewEnabled
            // 
            this.dataGridViewTextBoxColumnNewEnabled.DataPropertyName = "NewEnabled";
            this.dataGridViewTextBoxColumnNewEnabled.HeaderText = "Enabled";
            this.dataGridViewTextBoxColumnNewEnabled.Name = "dataGridViewTextBoxColumnNewEnabled";
            this.dataGridViewTextBoxColumnNewEnabled.ReadOnly = true;
            this.dataGridViewTextBoxColumnNewEnabled.Width = 70;
            // 
            // compChocoat
            // 
            this.compChocoat.Enable = true;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(462, 596);
            this.Controls.Add(groupBox2);
            this.Controls.Add(this.dgvPortMapping);
            this.Controls.Add(this.btnWan);
            this.Controls.Add(this.txtWan);
            this.Controls.Add(label6);
            this.Controls.Add(this.btnChocoaNat);
            this.Controls.Add(this.txtChocoaNat);
            this.Controls.Add(label4);
            this.Controls.Add(this.btnReload);
            this.Controls.Add(groupBox1);
            this.Controls.Add(this.cmbServerList);
            this.Controls.Add(label2);
            this.DataBindings.Add(new System.Windows.Forms.Binding("Location", global::Chocoat.DccSupport.Properties.Settings.Default, "FormLocation", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.Location = global::Chocoat.DccSupport.Properties.Settings.Default.FormLocation;
            this.MinimumSize = new System.Drawing.Size(470, 599);
            this.Name = "Form1";
            this.Text = "ちょこ＠で、DCC Send";
            groupBox1.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPort)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLeaseDuration)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvPortMapping)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.compChocoat)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private ChocoatComponents compChocoat;
        private System.Windows.Forms.ComboBox cmbServerList;
        private System.Windows.Forms.Button btnReload;
        private System.Windows.Forms.TextBox txtChocoaNat;
        private System.Windows.Forms.Button btnChocoaNat;
        private System.Windows.Forms.TextBox txtWan;
        private System.Windows.Forms.Button btnWan;
        private System.Windows.Forms.DataGridView dgvPortMapping;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumnRemoteAddress;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumnIndex;
        private System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumnDelete;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumnNewPortMappingDescription;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumnNewLeaseDuration;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumnNewInternalClient;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumnNewInternalPort;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumnNewRemoteHost;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumnNewExternalPort;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumnNewProtocol;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumnNewEnabled;
        private System.Windows.Forms.CheckBox chkAutoPort;
        private System.Windows.Forms.NumericUpDown numPort;
        private System.Windows.Forms.NumericUpDown numLeaseDuration;
        private System.Windows.Forms.Button btnAddMapping;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.RadioButton rbUdp;
        private System.Windows.Forms.RadioButton rbTcp;
        private System.Windows.Forms.TextBox txtDescription;
    }
}

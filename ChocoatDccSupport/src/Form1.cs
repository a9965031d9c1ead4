/*
 * Links a thread of a running client, reached through compChocoat, with the router's UPnP port
 * mappings. On load it fills the server list, shows the selected thread's NAT variables, and shows
 * the WAN address and mapping table. Adding a mapping opens a port through UPnP and then writes
 * $usenat, $natip and $natport into the selected thread. Deleting a mapping removes it and can
 * reset those variables. The handlers chain through PerformClick, and the selected item of
 * cmbServerList picks the thread each one works on.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using System.Net;

namespace Chocoat.DccSupport
{
    /// <summary>
    /// メインの form です
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// Form1 の新しいインスタンスを初期化します
        /// </summary>
        public Form1()
        {
            InitializeComponent();

            // The grid then shows only the designer columns, which bind by DataPropertyName to the
            // table from GetPortMapping; otherwise every column of that table would be appended as
            // well.
            this.dgvPortMapping.AutoGenerateColumns = false;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Reload must run first, because the NAT refresh reads the server that reload selects.
            // The WAN refresh fills txtWan, which btnAddMapping_Click parses later.
            this.btnReload.PerformClick();
            this.btnChocoaNat.PerformClick();
            this.btnWan.PerformClick();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Saving keeps FormLocation, which the designer binds two-way to the form's Location,
            // so the window reopens where it was closed.
            Chocoat.DccSupport.Properties.Settings.Default.Save();
            base.OnClosing(e);
        }

        /// <summary>
        /// [再検索]ボタンのクリックハンドラです
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnReload_Click(object sender, EventArgs e)
        {
            // Clearing first drops servers that are gone; with no servers, SelectedIndex stays -1
            // and the NAT box is left empty.
            this.cmbServerList.Items.Clear();

            foreach (string title in this.compChocoat.GetConnectedServerList())
            {
                this.cmbServerList.Items.Add(title);
            }

            if (this.cmbServerList.Items.Count > 0)
            {
                this.cmbServerList.SelectedIndex = 0;
            }

            // The selected server may have changed, so the NAT text is read again for it.
            this.btnChocoaNat.PerformClick();
        }

        /// <summary>
        /// [NAT 取り直し]ボタンのクリックハンドラです
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnChocoaNat_Click(object sender, EventArgs e)
        {
            // Cleared first so the box stays empty when no server is selected.
            this.txtChocoaNat.Text = string.Empty;

            if (this.cmbServerList.SelectedIndex != -1)
            {
                int threadID = this.compChocoat.FindServerID((string)this.cmbServerList.SelectedItem);
                // Any value other than the string "0" is treated as NAT being on.
                string usenat = this.compChocoat.GetVariable(threadID, "$usenat");

                if (usenat != "0")
                {
                    string natip = this.compChocoat.GetVariable(threadID, "$natip");
                    // $natip holds the address as an integer; this is the reverse of the
                    // ChocoaIPConverter.ToInt32 call used when a mapping is added.
                    IPAddress ip = Chocoat.Utility.ChocoaIPConverter.ToIPAddress(Convert.ToInt32(natip));
                    string port = this.compChocoat.GetVariable(threadID, "$natport");

                    this.txtChocoaNat.Text = string.Format("{0}:{1}", ip, port);
                }
                else
                {
                    this.txtChocoaNat.Text = "使わない設定です。";
                }
            }
        }

        /// <summary>
        /// [WAN取り直し]ボタンのクリックハンドラです
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnWan_Click(object sender, EventArgs e)
        {
            // A new UPnP object is made on each click, so no state is kept between refreshes.
            Chocoat.Utility.UPnP upnp = new Chocoat.Utility.UPnP();

            this.txtWan.Text = upnp.GetWanAddress().ToString();
            // The delete handler casts each row's DataBoundItem to DataRowView, so this source has
            // to be a DataTable or DataView.
            this.dgvPortMapping.DataSource = upnp.GetPortMapping();
        }

        /// <summary>
        /// ポートマップ一覧のDataGridViewへのクリックハンドラです
        /// 削除ボタン:
        /// ポートマップを削除をすることが出来ます。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvPortMapping_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // A header click arrives with row index -1.
            if (e.RowIndex != -1 && e.ColumnIndex != -1)
            {
                if (this.dgvPortMapping.Columns[e.ColumnIndex] == this.dataGridViewButtonColumnDelete)
                {
                    DataRowView datarow = (DataRowView)this.dgvPortMapping.Rows[e.RowIndex].DataBoundItem;
                    // These casts assume the column types string, int and string.
                    string remoteAddress = (string)datarow.Row["RemoteAddress"];
                    int externalPort = (int)datarow.Row["NewExternalPort"];
                    string protocol = (string)datarow.Row["NewProtocol"];
                    IPAddress ip = null;

                    if (!IPAddress.TryParse(remoteAddress, out ip))
                    {
                        MessageBox.Show("IPアドレスの取得に失敗しました。");
                        return;
                    }

                    // Button2 (No) is the default, so pressing Enter does not delete.
                    DialogResult dr = MessageBox.Show("ポートマップを削除します。よろしいですか？", "確認",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                    
                    if (dr == DialogResult.Yes)
                    {
                        Chocoat.Utility.UPnP upnp = new Chocoat.Utility.UPnP();
                        bool result = false;
                        // Only the exact text "UDP" takes the UDP path; any other protocol value
                        // is deleted as TCP.
                        if (protocol == "UDP")
                        {
                            result = upnp.DeleteUdpPortMapping(ip, externalPort);
                        }
                        else
                        {
                            result = upnp.DeleteTcpPortMapping(ip, externalPort);
                        }

                        if (!result)
                        {
                            MessageBox.Show("なんか失敗しました。");
                            return;
                        }

                        // Reloads the WAN address and the grid so the deleted row disappears.
                        this.btnWan.PerformClick();

                        dr = MessageBox.Show("ついでに、ちょこあのNATを外しますか？", "確認",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                        if (dr == DialogResult.Yes)
                        {
                            if (!this.compChocoat.IsStart || this.cmbServerList.SelectedIndex == -1)
                            {
                                MessageBox.Show("CHOCOAが見つからないか、サーバーが選択されていません。\r\nNAT変換は追加されませんでした。");
                                return;
                            }

                            int threadID = this.compChocoat.FindServerID((string)this.cmbServerList.SelectedItem);

                            // Setting $usenat to "0" makes the NAT refresh below show the disabled
                            // message.
                            this.compChocoat.SetVariable(threadID, "$usenat", "0");
                            this.compChocoat.SetVariable(threadID, "$natip", "0");
                            this.compChocoat.SetVariable(threadID, "$natport", "0");

                            this.btnChocoaNat.PerformClick();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// [ポートマップを追加する]ボタンのクリックハンドラです
        /// 入力に従い、ポートマップを設定し、その後、ポート変換を設定してくれます。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddMapping_Click(object sender, EventArgs e)
        {
            // numPort is limited to 0–65535 and the lease to 0–3600 seconds, where 0 means no
            // limit.
            int port = (int)this.numPort.Value;
            int leaseDuration = (int)this.numLeaseDuration.Value;

            if (chkAutoPort.Checked)
            {
                Chocoat.Utility.TcpTable ports = Chocoat.Utility.TcpTable.Current;

                // Starts at the entered port and steps up past ports in use. For example, with
                // 6660 and 6661 taken, it stops at 6662, which is written back to numPort.
                while (ports.AlreadyPortUse(port))
                {
                    port++;
                }

                this.numPort.Value = port;
            }

            IPAddress wanAddress = null;
            // txtWan holds whatever the last WAN refresh returned; text that is not an address
            // stops the add before anything changes.
            if(!IPAddress.TryParse(this.txtWan.Text, out wanAddress))
            {
                MessageBox.Show("WAN側のIPアドレス変換に失敗しました。");
                return;
            }

            switch (MessageBox.Show("ポートを追加して、CHOCOAにNAT設定します。よろしいですか？", "確認", 
                MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                case DialogResult.Yes:
                    {
                        Chocoat.Utility.UPnP upnp = new Chocoat.Utility.UPnP();
                        bool result = false;

                        // If neither radio button is checked, result stays false and the failure
                        // message is shown. TCP is checked by default.
                        if (this.rbTcp.Checked)
                        {
                            // An empty description falls back to "Chocoat Open".
                            result = upnp.AddTcpPortMapping(port, leaseDuration,
                                this.txtDescription.TextLength == 0 ? "Chocoat Open" : this.txtDescription.Text);
                        }
                        else if (this.rbUdp.Checked)
                        {
                            result = upnp.AddUdpPortMapping(port, leaseDuration,
                                this.txtDescription.TextLength == 0 ? "Chocoat Open" : this.txtDescription.Text);
                        }

                        if (!result)
                        {
                            MessageBox.Show("なんか失敗しました。");
                            return;
                        }

                        // The router mapping already exists at this point, even when the NAT step
                        // below is skipped.
                        if (!this.compChocoat.IsStart || this.cmbServerList.SelectedIndex == -1)
                        {
                            MessageBox.Show("ポートは追加しましたが、CHOCOAが見つからないか、サーバーが選択されていません。\r\nNAT変換は追加されませんでした。");
                            return;
                        }

                        int threadID = this.compChocoat.FindServerID((string)this.cmbServerList.SelectedItem);

                        this.compChocoat.SetVariable(threadID, "$usenat", "1");
                        // The WAN address is stored as an integer, in the same form the NAT
                        // refresh reads back.
                        this.compChocoat.SetVariable(threadID, "$natip", Chocoat.Utility.ChocoaIPConverter.ToInt32(wanAddress).ToString());
                        this.compChocoat.SetVariable(threadID, "$natport", port.ToString());

                        // Refreshes both the NAT text and the mapping grid so they show the new
                        // settings.
                        this.btnChocoaNat.PerformClick();
                        this.btnWan.PerformClick();
                    }
                    break;
            }
        }
    }
}

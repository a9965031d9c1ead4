using System;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using Chocoat.DccSupport;
using Chocoat.Utility;
using ChocoaStandIn;
using UPnPRouterStandIn;
using Xunit;

namespace Chocoat.Tests
{
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// The WAN address the router reports; the form is expected to show it in txtWan.
        /// </summary>
        private readonly Router router = new Router(IPAddress.Parse("203.0.113.7"));
        private readonly Form1 form;

        public Form1Tests()
        {
            ChocoaSettings.Use(ChocoaSettings.Default);
            router.Start(0);
            Environment.SetEnvironmentVariable(UPnP.SearchEndPointVariable, "127.0.0.1:" + router.SearchPort);
            // Added before Show, so the grid filled during load holds this one row.
            new UPnP().AddTcpPortMapping(6660, 0, "Chocoat Open");

            // As Main creates it.
            form = new Form1();
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
            router.Stop();
        }

        /// <summary>
        /// GetField gives null for a wrong name, so a misspelt control name fails here with a
        /// NullReferenceException.
        /// </summary>
        private T Control<T>(string name)
        {
            return (T)typeof(Form1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        private void Click(string button)
        {
            Control<Button>(button).PerformClick();
        }

        [Fact]
        public void LoadFillsServersNatWanAndMappings()
        {
            ComboBox servers = Control<ComboBox>("cmbServerList");
            Assert.Equal(new object[] { "friend" }, servers.Items.Cast<object>().ToArray());
            Assert.Equal(0, servers.SelectedIndex);
            // The text the form shows when $usenat is 0.
            Assert.Equal("使わない設定です。", Control<TextBox>("txtChocoaNat").Text);
            Assert.Equal("203.0.113.7", Control<TextBox>("txtWan").Text);

            DataGridView grid = Control<DataGridView>("dgvPortMapping");
            Assert.Equal(1, grid.Rows.Count);
            Assert.Equal(6660, grid.Rows[0].Cells["dataGridViewTextBoxColumnNewExternalPort"].Value);
            Assert.Equal("127.0.0.1", grid.Rows[0].Cells["dataGridViewTextBoxColumnRemoteAddress"].Value);
            Assert.Equal(11, grid.Columns.Count);
        }

        [Fact]
        public void ReloadReadsTheConnectedServersAgain()
        {
            ComboBox servers = Control<ComboBox>("cmbServerList");
            servers.Items.Clear();
            Control<TextBox>("txtChocoaNat").Text = string.Empty;

            Click("btnReload");

            Assert.Equal("friend", servers.SelectedItem);
            Assert.Equal("使わない設定です。", Control<TextBox>("txtChocoaNat").Text);
        }

        [Fact]
        public void NatIsReadFromTheClientsVariables()
        {
            ChocoaApplication client = ChocoaApplication.Current;
            client.SetVariableEx(1, "$usenat", "1");
            client.SetVariableEx(1, "$natip", ChocoaIPConverter.ToInt32(IPAddress.Parse("203.0.113.7")).ToString());
            client.SetVariableEx(1, "$natport", "6661");

            Click("btnChocoaNat");
            Assert.Equal("203.0.113.7:6661", Control<TextBox>("txtChocoaNat").Text);

            client.SetVariableEx(1, "$usenat", "0");
            Click("btnChocoaNat");
            Assert.Equal("使わない設定です。", Control<TextBox>("txtChocoaNat").Text);
        }

        [Fact]
        public void WanButtonReadsTheMappingsAgain()
        {
            // Added after load, so the grid shows it only once btnWan reads the mappings again.
            // The router appends new mappings, which puts it in row 1.
            new UPnP().AddUdpPortMapping(6662, 60, "DCC");

            Click("btnWan");

            DataGridView grid = Control<DataGridView>("dgvPortMapping");
            Assert.Equal(2, grid.Rows.Count);
            Assert.Equal("UDP", grid.Rows[1].Cells["dataGridViewTextBoxColumnNewProtocol"].Value);
            Assert.Equal("203.0.113.7", Control<TextBox>("txtWan").Text);
        }

        [Fact]
        public void LocationSavedOnClosingIsWhereTheNextFormStarts()
        {
            // The settings class is found by name in Form1's assembly and read through its static
            // Default property.
            var settings = (ApplicationSettingsBase)typeof(Form1).Assembly
                .GetType("Chocoat.DccSupport.Properties.Settings").GetProperty("Default").GetValue(null);
            form.Location = new Point(10, 10);
            // Saving (10, 10) first means the (123, 45) read later can only come from the save
            // made on Close.
            settings.Save();

            form.Location = new Point(123, 45);
            form.Close();
            // Read back what was saved, not what this process still holds.
            settings.Reload();

            using (var next = new Form1())
            {
                next.Show();
                Assert.Equal(new Point(123, 45), next.Location);
            }
        }
    }
}

/*
 * Builds by code three extra tab pages (pickups, analog outputs, display) and adds two relay types
 * to the designer's relay combos. Each generated combo or spinner is recorded with its bound
 * property and parameter name, so BindV7Controls can rebind all of them through BindParam whenever
 * the main form rebinds. The controls are also sorted into a list of features missing on BID 1027
 * and a list of DAC test panels that need a connection; UpdateV7Ui combines these lists with the
 * connection state and the schema-presence set. The test buttons write a DAC register directly
 * through the view model.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RPMConfV7.Properties;

namespace RPMConfV7
{
    #pragma warning disable 8632

    /// <summary>
    /// v7.1: pestañas y controles del firmware v7.x construidos por código. Cada control
    /// se vincula a un parámetro de la configuración actual.
    /// </summary>
    public partial class RPMv7Conf
    {
        // Controles que se habilitan/deshabilitan por presencia del esquema y los
        // exclusivos de la versión visible detrás del candado 1027.
        private readonly System.Collections.Generic.List<(Control c, string prop, string param)>
            _v7Bindings = new();
        /// <summary>
        /// Disabled while connected to BID 1027; holds every pickup control and the whole channel B
        /// column of the analog page, including B's test panel.
        /// </summary>
        private readonly System.Collections.Generic.List<Control> _v7OnlyV70D = new();
        /// <summary>
        /// Holds the DAC test panels, which are enabled only while online.
        /// </summary>
        private readonly System.Collections.Generic.List<Control> _v7OnlineOnly = new();
        /// <summary>
        /// Indexed by channel, 0 for A and 1 for B, and filled by BuildDacTest.
        /// </summary>
        private NumericUpDown[] _nudDacTest = new NumericUpDown[2];

        /// <summary>
        /// A missing resource falls back to the key itself, so an untranslated text shows as its
        /// raw key, such as "V7_TabPickups".
        /// </summary>
        private static string S(string key) => Strings.ResourceManager.GetString(
            key, Strings.Culture) ?? key;

        private void BuildV7Ui()
        {
            // The pages go to positions 2, 3 and 4, right after the general and relay pages and
            // before the calibration and live tabs the constructor adds later.
            int tab = 2;
            tabConfig.TabPages.Insert(tab++, BuildPickupsPage());
            tabConfig.TabPages.Insert(tab++, BuildAnalogPage());
            tabConfig.TabPages.Insert(tab, BuildDisplayPage());
            // Tipos de relé adicionales del firmware v7.1.
            foreach (var cb in new[] { cbR0Type, cbR1Type, cbR2Type, cbR3Type })
            {
                // Appended after the designer's five items, so these two become SelectedIndex 5
                // and 6 in the relay type binding.
                cb.Items.Add(S("V7_RelayPickupFault"));
                cb.Items.Add(S("V7_RelayReverse"));
            }
        }

        // Panel tipo formulario: columna de etiquetas + columnas de control (una por
        // fila/canal).
        private static TableLayoutPanel NewGrid(int columns)
        {
            // Every column sizes to its content, and the grid sits at a fixed offset of 16, 14
            // inside its page.
            var grid = new TableLayoutPanel
            {
                ColumnCount = columns, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Location = new Point(16, 14), Padding = new Padding(0),
                BackColor = System.Drawing.Color.Transparent,
            };
            for (int c = 0; c < columns; c++)
                grid.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            return grid;
        }

        private static Label NewLabel(string text, bool bold = false) => new()
        {
            Text = text, AutoSize = true, Anchor = AnchorStyles.Left,
            Margin = new Padding(3, 7, 12, 3),
            Font = bold ? new Font(DefaultFont, FontStyle.Bold) : DefaultFont,
        };

        /// <summary>
        /// A MaximumSize with height 0 makes the auto-sized note wrap at the given width and grow
        /// downward.
        /// </summary>
        private static Label NewNote(string text, int top, int width = 640) => new()
        {
            Text = text, AutoSize = true, MaximumSize = new Size(width, 0),
            Location = new Point(19, top), ForeColor = SystemColors.GrayText,
        };

        private ComboBox NewCombo(string parameter, int width,
            params string[] items)
        {
            // DropDownList limits the choice to the listed items; the "v7_" name also forms the
            // help key "Help_v7_" plus the parameter name.
            var cb = new ComboBox
            {
                Name = "v7_" + parameter, DropDownStyle = ComboBoxStyle.DropDownList,
                Width = width, Margin = new Padding(3, 3, 12, 3),
            };
            cb.Items.AddRange(items);
            cb.SelectedIndexChanged += OnConfigurationChanged;
            // Only recorded here; the binding is added later by BindV7Controls because the view
            // model does not exist while the constructor builds the pages.
            _v7Bindings.Add((cb, nameof(ComboBox.SelectedIndex), parameter));
            return cb;
        }

        private NumericUpDown NewNumber(string parameter, int min, int max)
        {
            var nud = new NumericUpDown
            {
                Name = "v7_" + parameter, Minimum = min, Maximum = max, Width = 90,
                Margin = new Padding(3, 3, 12, 3), TextAlign = HorizontalAlignment.Right,
            };
            nud.ValueChanged += OnConfigurationChanged;
            _v7Bindings.Add((nud, nameof(NumericUpDown.Value), parameter));
            return nud;
        }

        private static void AddRow(TableLayoutPanel grid, string label,
            params Control[] controls)
        {
            // RowCount++ returns the old count as this row's index, so the first call fills row 0;
            // the label goes in column 0, controls from column 1, and null entries leave their
            // cell empty.
            int row = grid.RowCount++;
            grid.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            grid.Controls.Add(NewLabel(label), 0, row);
            for (int c = 0; c < controls.Length; c++)
                if (controls[c] != null)
                    grid.Controls.Add(controls[c], c + 1, row);
        }

        private TabPage BuildPickupsPage()
        {
            var tab = new TabPage(S("V7_TabPickups"))
            {
                Name = "tabPageV7Pickups", UseVisualStyleBackColor = true,
            };
            var grid = NewGrid(2);
            // The order of this array fixes the row each control gets below; all six go into the
            // list locked on BID 1027.
            var nuds = new Control[]
            {
                NewCombo("Pickup_Modo", 230, S("V7_PickupModeSingle"), S("V7_PickupModeRedundant"),
                         S("V7_PickupModeDirection")),
                NewNumber("Dientes_P2", 1, 500),
                NewNumber("Red_Umbral", 0, 10000),
                NewNumber("Red_Tolerancia", 0, 100),
                NewNumber("Red_Delay", 0, 60),
                NewCombo("Sentido_Invertir", 230, S("V7_DirectionNormal"), S("V7_DirectionInverted")),
            };
            AddRow(grid, S("V7_PickupMode"), nuds[0]);
            AddRow(grid, S("V7_TeethP2"), nuds[1]);
            AddRow(grid, S("V7_FaultThreshold"), nuds[2]);
            AddRow(grid, S("V7_Tolerance"), nuds[3]);
            AddRow(grid, S("V7_AlarmDelay"), nuds[4]);
            AddRow(grid, S("V7_Direction"), nuds[5]);
            _v7OnlyV70D.AddRange(nuds);
            tab.Controls.Add(grid);
            tab.Controls.Add(NewNote(S("V7_PickupsNote"), 200));
            tab.Controls.Add(NewNote(S("V7_OnlyV70D"), 270));
            return tab;
        }

        private TabPage BuildAnalogPage()
        {
            var tab = new TabPage(S("V7_TabAnalog"))
            {
                Name = "tabPageV7Analog", UseVisualStyleBackColor = true,
            };
            var grid = NewGrid(3);
            var fuente = new[] { S("V7_SourceOff"), S("V7_SourceRpm"), S("V7_SourceP1"), S("V7_SourceP2"), S("V7_SourceSigned") };
            // cols[channel][field], built for A and then B with the prefixes "DAC_A_" and
            // "DAC_B_", so channel B's offset binds "DAC_B_Offset".
            var cols = new Control[2][];
            for (int canal = 0; canal < 2; canal++)
            {
                string px = canal == 0 ? "DAC_A_" : "DAC_B_";
                cols[canal] = new Control[]
                {
                    NewCombo(px + "Fuente", 200, fuente),
                    NewNumber(px + "RPM_0V", 0, 10000),
                    NewNumber(px + "RPM_10V", 0, 10000),
                    NewNumber(px + "Offset", -1000, 1000),
                    NewNumber(px + "Ganancia", 500, 1500),
                    BuildDacTest(canal),
                };
            }
            AddRow(grid, "", NewLabel(S("V7_OutputA"), true), NewLabel(S("V7_OutputB"), true));
            AddRow(grid, S("V7_Source"), cols[0][0], cols[1][0]);
            AddRow(grid, S("V7_Rpm0V"), cols[0][1], cols[1][1]);
            AddRow(grid, S("V7_Rpm10V"), cols[0][2], cols[1][2]);
            AddRow(grid, S("V7_Offset"), cols[0][3], cols[1][3]);
            AddRow(grid, S("V7_Gain"), cols[0][4], cols[1][4]);
            AddRow(grid, S("V7_Test"), cols[0][5], cols[1][5]);
            // Only channel B's column is locked on BID 1027; channel A stays editable there.
            _v7OnlyV70D.AddRange(cols[1]);
            tab.Controls.Add(grid);
            tab.Controls.Add(NewNote(S("V7_ForceNote"), 230));
            return tab;
        }

        // Control Forzar→Auto por canal: Forzar escribe el registro indexado
        // (DAC: SA 98/99) y se relibera con "Automático" (65535). Valor temporal — no se
        // guarda en EEPROM.
        private Control BuildDacTest(int canal)
        {
            var panel = new FlowLayoutPanel
            {
                AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink,
                WrapContents = false, Margin = new Padding(0),
                BackColor = System.Drawing.Color.Transparent,
            };
            var nud = new NumericUpDown
            {
                Name = canal == 0 ? "nudV7TestA" : "nudV7TestB",
                Minimum = 0, Maximum = 1023, Value = 512, Width = 60,
                TextAlign = HorizontalAlignment.Right,
            };
            var force = new Button { Text = S("V7_Force"), AutoSize = true };
            var auto = new Button { Text = S("V7_Auto"), AutoSize = true };
            // Each lambda captures its own channel and spinner; Force sends the spinner's value, 0
            // to 1023, and Auto sends 65535.
            force.Click += async (_, _) => await ForceDacAsync(canal, (ushort)nud.Value);
            auto.Click += async (_, _) => await ForceDacAsync(canal, 65535);
            _nudDacTest[canal] = nud;
            panel.Controls.AddRange(new Control[] { nud, force, auto });
            // For channel B the panel is in both lists, so UpdateV7Ui disables it on BID 1027 even
            // while online.
            _v7OnlineOnly.Add(panel);
            return panel;
        }

        private TabPage BuildDisplayPage()
        {
            var tab = new TabPage(S("V7_TabDisplay"))
            {
                Name = "tabPageV7Display", UseVisualStyleBackColor = true,
            };
            var grid = NewGrid(2);
            AddRow(grid, S("V7_DisplayMode"),
                NewCombo("Disp_Modo", 230, S("V7_DisplayOff"), S("V7_DisplayRpm"), S("V7_DisplayRotate")));
            AddRow(grid, S("V7_Brightness"), NewNumber("Disp_Brillo", 0, 15));
            AddRow(grid, S("V7_PageTime"), NewNumber("Disp_T_Pagina", 1, 60));
            tab.Controls.Add(grid);
            tab.Controls.Add(NewNote(S("V7_DisplayNote"), 120));
            return tab;
        }

        private void BindV7Controls()
        {
            // Each control's old binding is cleared before BindParam, which would otherwise try to
            // add a second binding to the same property.
            foreach (var (c, prop, param) in _v7Bindings)
            {
                c.DataBindings.Clear();
                BindParam(c, prop, param);
            }
        }

        // Habilitado real = conectado + candado por versión + presencia del
        // esquema (BindParam). Llamado desde UpdateUiForConnectionStatus.
        private void UpdateV7Ui(bool isOnline)
        {
            // The lock applies only while online with BID 1027; offline, the locked controls stay
            // editable unless their parameter is missing.
            bool v70 = isOnline && _communicator != null
                       && _communicator.GetBID() == 1027;
            // Controls disabled because their parameter is missing stay disabled regardless of
            // model.
            foreach (var c in _v7OnlyV70D)
                if (!_disabledByFirmware.Contains(c))
                    c.Enabled = !v70;
            // Online with 1027, panel A is enabled and panel B disabled; online with 1028 both are
            // enabled; offline both are disabled.
            foreach (var c in _v7OnlineOnly)
                c.Enabled = isOnline && (!v70 || !_v7OnlyV70D.Contains(c));
        }

        // Forzar = escribir el registro indexado (DAC: SA 98/99, 0..1023
        // escala directa). "Automático" (65535) relibera el control. Valor temporal —
        // no se guarda en EEPROM.
        private async System.Threading.Tasks.Task ForceDacAsync(int canal, ushort valor)
        {
            if (_viewModel == null || !_viewModel.IsOnline)
            {
                MessageBox.Show(Strings.OfflineCommandError, Strings.ConnectionErrorTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Channel 0 writes register 98 and any other channel writes 99.
            ushort sa = canal == 0 ? (ushort)98 : (ushort)99;
            try
            {
                // A false result shows the force-failed message; cancellation is silent and other
                // exceptions are shown with their text.
                bool ok = await _viewModel.WriteRegisterAsync(sa, valor, _viewModel.PollingToken);
                if (!ok)
                    MessageBox.Show(S("V7_ForceFailed"), Strings.CommandFailedTitle,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (OperationCanceledException)
            {
                // cancelado por el usuario
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(Strings.CommandFailedMessage, ex.Message),
                    Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}

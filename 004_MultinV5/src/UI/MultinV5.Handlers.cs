/*
 * Event handlers for the form's menus and device buttons. Each turns a user action into a call on
 * the view model and reports the result in a message box. Device reads and writes share one
 * pattern: check that the view model is online, ask for confirmation, show progressBar1 fed by a
 * Progress<int> reporter, await the view model with its PollingToken, then hide the bar in
 * finally, ignoring OperationCanceledException without a message. File save and load keep
 * CurrentFilePath and the _isDirty flag in step with an asterisk on the window title, so Save
 * falls back to Save As until a path is known. Firmware selection builds a menu from
 * FirmwareCatalog, keeps its checkmarks in line with the view model's target and detected
 * versions, and reports parameter migration, while the last helpers build the option lists for the
 * mapping combo boxes.
 */
using System;
using System.Web;
using System.Windows.Forms;
using System.Runtime.InteropServices; // DLLs Export
using System.Threading.Tasks;
using System.Collections.Concurrent; // For thread-safe collection
using System.Collections.Generic;
using System.Linq;
using System.Globalization; // For CultureInfo
using System.ComponentModel; // For BindingSource
using EvtenexConf.Core;
using MultinV5.Firmware;
using MultinV5.MainViewModelNS;

namespace MultinV5.UI
{
    public partial class MultinV5 : Form, IConfigurationForm
    {
        #region CONFIG MENU

        /// <summary>
        /// Connects through the view model, checks that the link is really up, then offers to read
        /// the whole configuration. The early return when already online stops a second click from
        /// reconnecting or re-reading.
        /// </summary>
        private async void MnuFileConnect_Click(Object sender, EventArgs e)
        {
            if (_viewModel.IsOnline)
            {
                return; // Ya está conectado
            }

            try
            {
                // --- LLAMADA SIMPLE AL VIEWMODEL ---
                await _viewModel.ConnectAsync();
            }
            catch (Exception ex)
            {
                // Este catch es una red de seguridad por si ConnectAsync lanza algo inesperado
                MessageBox.Show(string.Format(ChromeText.Get("ConnectionFailed"), ex.Message), ChromeText.Get("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Chequear si la conexión realmente se estableció
            if (_communicator != null && !_communicator.GetConnectionStatus())
            {
                // Reaching this point means ConnectAsync did not throw, but the link status is
                // still asked of _communicator. If it reports no connection, its status string is
                // shown and the read is skipped. A null _communicator skips this check entirely.
                MessageBox.Show(string.Format(ChromeText.Get("ConnectionFailed"), _communicator.GetStatusString()), ChromeText.Get("Error"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return; // No intentar leer si no hay conexión
            }

            // Reading is optional. Answering No keeps whatever configuration the view model
            // already holds, while the connection itself stays open.
            if (MessageBox.Show(this, ChromeText.Get("ConfirmReadOnConnect"), ChromeText.Get("ConfirmReadOnConnectTitle"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            // Leer todo desde el dispositivo (la lógica de inicio del poll está en el ViewModel, pero aquí la usamos para control de UI)
            if (_viewModel.IsOnline) // Chequeo redundante pero seguro
            {
                // Resetting to defaults before the read makes the form start from a known state
                // instead of from the values of the last file or device.
                _viewModel.ResetConfigurationToDefaults();

                // Configurar UI de progreso
                progressBar1.Visible = true;
                progressBar1.Value = 0;
                // A Progress<int> created on the UI thread posts its callback back to that thread.
                // So this lambda can set progressBar1.Value directly even when the view model
                // reports from elsewhere.
                var progressReporter = new Progress<int>(percent => {
                    progressBar1.Value = percent;
                });

                try
                {
                    // Clearing the path means a later Save asks for a file name. Without this, it
                    // would overwrite the file that was open before the device values replaced it.
                    CurrentFilePath = null; // Reset file path
                    // La función ReadAllFromDeviceAsync ahora maneja la activación/desactivación del PollActiveFlag internamente
                    await _viewModel.ReadAllFromDeviceAsync(_viewModel.PollingToken, progressReporter);
                    // The bar is set full once the read finishes, whatever percentage was last
                    // reported.
                    progressBar1.Value = 100;
                    // Only this connect path rebinds every control after reading;
                    // btnReadFromDevice_Click shows the success message without calling
                    // BindControlsToViewModel.
                    BindControlsToViewModel(); // Solo si queremos forzar el refresh completo de la UI con los nuevos valores
                    MessageBox.Show(Strings.ReadSuccessMessage, Strings.ReadFromDeviceTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (OperationCanceledException)
                {
                    // El polling ya se detuvo, no mostramos mensaje por defecto
                }
                catch (Exception ex)
                {
                    // Any failure other than cancellation shows the exception message. The bar is
                    // hidden in finally whether the read succeeded, failed or was cancelled.
                    MessageBox.Show(string.Format(Strings.LoadErrorMessage, ex.Message), Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    progressBar1.Visible = false;
                    // El live update se reactivará al habilitar el checkbox o al desconectar
                }
            }
        }

        /// <summary>
        /// Disconnecting is left entirely to the view model; there is no online check or
        /// confirmation here.
        /// </summary>
        private async void MnuFileDisConnect_Click(Object sender, EventArgs e)
        {
            // --- LLAMADA SIMPLE AL VIEWMODEL ---
            await _viewModel.DisconnectAsync();
        }

        private void MnuFileExit_Click(Object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion

        #region INFO button Click
        private void btnAbout_Click(object sender, EventArgs e)
        {
            AboutDialog.ShowAbout(this, "Evtenex Multin V5", null);
        }
        #endregion

        #region DEVICE button Click
        /// <summary>
        /// Refuses to write when offline. When the view model reports that the detected firmware
        /// differs from the target version, it first asks an extra question naming both labels, and
        /// No aborts before the usual write confirmation.
        /// </summary>
        private async void btnWriteAllToDevice(object sender, EventArgs e)
        {
            if (_viewModel.IsOnline)
            {
                if (_viewModel.IsTargetMismatch &&
                    MessageBox.Show(
                        string.Format(Strings.FirmwareMismatchWriteMessage, _viewModel.DetectedVersion.Label, _viewModel.TargetVersion.Label),
                        Strings.FirmwareSwitchTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                {
                    return;
                }
                if (MessageBox.Show(Strings.WriteConfirmMessage, Strings.WriteConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    // Configurar UI de progreso
                    progressBar1.Visible = true;
                    progressBar1.Value = 0;
                    var progressReporter = new Progress<int>(percent => {
                        progressBar1.Value = percent;
                    });

                    try
                    {
                        // La función WriteAllToDeviceAsync ahora maneja la activación/desactivación del PollActiveFlag internamente
                        bool written = await _viewModel.WriteAllToDeviceAsync(_viewModel.PollingToken, progressReporter);
                        progressBar1.Value = 100;
                        // Salvar todo en la EEPROM tras la escritura
                        bool saveOk = written && await _viewModel.SaveConfigurationToDeviceEepromAsync(_viewModel.PollingToken);
                        // A single result message covers both the write and the EEPROM save.
                        ShowCommandResult(saveOk, Strings.WriteSuccessMessage, Strings.WriteToDeviceTitle);
                    }
                    catch (OperationCanceledException)
                    {
                        // El polling ya se detuvo, no mostramos mensaje por defecto
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(string.Format(Strings.SaveErrorMessage, ex.Message), Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally
                    {
                        progressBar1.Visible = false;
                        // El live update se reactivará al habilitar el checkbox o al desconectar
                    }
                }
            }
            else
            {
                MessageBox.Show(Strings.OfflineWriteError, Strings.ConnectionErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Same read sequence as the one offered on connect, but the online check comes first, with
        /// its own warning, and controls are not rebound afterwards.
        /// </summary>
        private async void btnReadFromDevice_Click(object sender, EventArgs e)
        {
            if (!_viewModel.IsOnline)
            {
                MessageBox.Show(Strings.OfflineReadError, Strings.ConnectionErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (MessageBox.Show(Strings.ReadConfirmMessage, Strings.ReadConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                 // Defaults are restored only after the user confirms, so answering No leaves the
                 // current configuration intact.
                 _viewModel.ResetConfigurationToDefaults();

                // Configurar UI de progreso
                progressBar1.Visible = true;
                progressBar1.Value = 0;
                var progressReporter = new Progress<int>(percent => {
                    progressBar1.Value = percent;
                });

                try
                {
                     CurrentFilePath = null; // Reset file path
                    // La función ReadAllFromDeviceAsync maneja la activación/desactivación del PollActiveFlag internamente
                    await _viewModel.ReadAllFromDeviceAsync(_viewModel.PollingToken, progressReporter);
                    progressBar1.Value = 100;
                    MessageBox.Show(Strings.ReadSuccessMessage, Strings.ReadFromDeviceTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (OperationCanceledException)
                {
                    // El polling ya se detuvo, no mostramos mensaje por defecto
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format(Strings.LoadErrorMessage, ex.Message), Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    progressBar1.Visible = false;
                    // El live update se reactivará al habilitar el checkbox o al desconectar
                }
            }
        }
        /// <summary>
        /// After confirmation, forgets the file path so the next Save asks for a name, then puts
        /// every parameter back to its default in the view model.
        /// </summary>
        private void btnNewConfig_Click(object sender, EventArgs e)
        {
             if (MessageBox.Show(Strings.NewConfigConfirmMessage, Strings.NewConfigConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
              {
                  CurrentFilePath = null;
                  _viewModel.ResetConfigurationToDefaults();
                  // No es necesario Rebind aquí si no hay cambios en la estructura de la colección
                  MessageBox.Show(Strings.NewConfigCompleteMessage, Strings.NewConfigCompleteTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
              }
        }
        /// <summary>
        /// Save reuses the remembered path when there is one. Otherwise it behaves like Save As,
        /// for example after New, after a device read, or before any file was chosen.
        /// </summary>
        private async void saveButton_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(CurrentFilePath))
            {
                await SaveConfigurationAsAsync();
            }
            else
            {
                await SaveConfigurationAsync(CurrentFilePath);
            }
        }
        private async void saveAsButton_Click(object sender, EventArgs e)
        {
            await SaveConfigurationAsAsync();
        }

        /// <summary>
        /// Cancelling the dialog returns without touching CurrentFilePath or writing anything.
        /// </summary>
        private async Task SaveConfigurationAsAsync()
        {
            using (var saveDialog = new SaveFileDialog())
            {
                saveDialog.Filter = Strings.FileFilter;
                saveDialog.Title = Strings.SaveConfigTitle;
                // With AddExtension on, a name typed without an extension gets this default, so
                // "plant" is saved as "plant.cfg".
                saveDialog.DefaultExt = "cfg";
                saveDialog.AddExtension = true;
                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    CurrentFilePath = saveDialog.FileName;
                    await SaveConfigurationAsync(CurrentFilePath);
                }
            }
        }

        /// <summary>
        /// On success, clears _isDirty and removes trailing asterisks from the title, undoing what
        /// MarkDirtyAfterRebind adds. Failures are shown in a message box rather than rethrown, so
        /// the async void callers never receive an exception from the save.
        /// </summary>
        private async Task SaveConfigurationAsync(string filePath)
        {
            try
            {
                // La serialización sigue siendo direccionada
                await _viewModel.SaveConfigurationAsync(filePath);
                _isDirty = false;
                this.Text = this.Text.TrimEnd('*');
                MessageBox.Show(Strings.SaveSuccessMessage, Strings.SaveSuccessTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format(Strings.SaveErrorMessage, ex.Message), Strings.SaveErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The path is recorded only after LoadConfigurationAsync returns, so a file that fails to
        /// load leaves the previous CurrentFilePath in place.
        /// </summary>
        private async void loadButton_Click(object sender, EventArgs e)
        {
            var openDialog = new OpenFileDialog();
            openDialog.Filter = Strings.FileFilter;
            openDialog.Title = Strings.OpenConfigTitle;
            openDialog.CheckFileExists = true;
            if (openDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    await _viewModel.LoadConfigurationAsync(openDialog.FileName);
                    CurrentFilePath = openDialog.FileName;
                    MessageBox.Show(Strings.LoadSuccessMessage, Strings.SaveSuccessTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);

                    // Multin parameters vary by firmware: a file saved on another
                    // version gets migrated on load. Report what changed.
                    string fileVersion = _viewModel.LastLoadedFileVersion;
                    // The migration report appears when the migration has losses, or when the file
                    // carried a non-empty version that differs from the current configuration's
                    // version. Losses raise a warning icon; a version change alone is reported as
                    // information.
                    var migration = _viewModel.LastMigration;
                    if (migration != null &&
                        (migration.HasLosses || (!string.IsNullOrEmpty(fileVersion) && fileVersion != _viewModel.CurrentConfig.Version)))
                    {
                        MessageBox.Show(
                            string.Format(Strings.FirmwareFileMigratedMessage, fileVersion, _viewModel.TargetVersion.Label) + "\n\n" +
                                migration.ToSummary(MigrationLabels(), 15),
                            Strings.FirmwareMigrationTitle,
                            MessageBoxButtons.OK,
                            migration.HasLosses ? MessageBoxIcon.Warning : MessageBoxIcon.Information);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format(Strings.LoadErrorMessage, ex.Message), Strings.SaveErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Like the two EEPROM handlers below, it asks for confirmation, awaits a command that
        /// returns a success flag, and passes that flag to ShowCommandResult. It has no online
        /// check of its own, and cancellation closes it silently.
        /// </summary>
        private async void btnDeviceForceDefaults_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Strings.ReadDefaultsConfirmMessage, Strings.ReadDefaultsConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                try { ShowCommandResult(await _viewModel.ReadConfigurationDefaultsAsync(_viewModel.PollingToken), Strings.ReadDefaultsSuccess, null); }
                catch (OperationCanceledException) { }
                catch (Exception ex) { MessageBox.Show(string.Format(Strings.CommandFailedMessage, ex.Message), Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error); }
            }
        }

        private async void btnDeviceReadConfigEEPROM_click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Strings.ReadEepromConfirmMessage, Strings.ReadEepromConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                try { ShowCommandResult(await _viewModel.ReadConfigurationEEPROMAsync(_viewModel.PollingToken), Strings.ReadEepromSuccess, null); }
                catch (OperationCanceledException) { }
                catch (Exception ex) { MessageBox.Show(string.Format(Strings.CommandFailedMessage, ex.Message), Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error); }
            }
        }

        private async void btnDeviceSaveConfigEEPROM_click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Strings.SaveEepromConfirmMessage, Strings.SaveEepromConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                try { ShowCommandResult(await _viewModel.SaveConfigurationToDeviceEepromAsync(_viewModel.PollingToken), Strings.SaveEepromSuccess, null); }
                catch (OperationCanceledException) { }
                catch (Exception ex) { MessageBox.Show(string.Format(Strings.CommandFailedMessage, ex.Message), Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error); }
            }
        }

        /// <summary>
        /// Live update is stopped and its checkbox cleared before the reset, so polling does not
        /// run against a controller that is restarting. It stays off afterwards until the user
        /// turns it back on.
        /// </summary>
        private async void btnDeviceReset_click(object sender, EventArgs e)
        {
             if (MessageBox.Show(Strings.ResetDeviceConfirmMessage, Strings.ResetDeviceConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                _viewModel.SetLiveUpdateStatus(false); // Detener live update manualmente
                // Unchecking the box keeps it in line with the stopped live update. Later code
                // such as the EEPROM backup resumes polling according to this checkbox.
                this.cbLiveUpdate.Checked = false; // Actualizar UI
                UpdateUiForConnectionStatus();
                try
                {
                    if (await _viewModel.ResetDeviceAsync(_viewModel.PollingToken))
                    {
                        // El controlador se está reiniciando: esperar a que vuelva a enumerar
                        _shell.SetBusy(true, ChromeText.Get("Restarting"));
                        // For five seconds the shell shows a busy message while the controller
                        // restarts. The finally clears it even if the delay is interrupted, but
                        // only when the form has not been disposed during the wait.
                        try { await Task.Delay(5000); }
                        finally { if (!IsDisposed) _shell.SetBusy(false, null); }
                    }
                    else
                    {
                        // A false result from ResetDeviceAsync is reported as a failed command; no
                        // delay or busy message is shown.
                        ShowCommandResult(false, Strings.ResetDeviceSuccess, null);
                    }
                }
                catch (OperationCanceledException) { }
                catch (Exception ex) { MessageBox.Show(string.Format(Strings.CommandFailedMessage, ex.Message), Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error); }
                 // No sale del live update automáticamente, el usuario debe reactivarlo manualmente
             }
        }

        /// <summary>
        /// Sends the acknowledge command without asking for confirmation, refreshing the
        /// connection-dependent controls first. Success gives a brief notice instead of a dialog.
        /// </summary>
        private async void btnDeviceACK_click(object sender, EventArgs e)
        {
            UpdateUiForConnectionStatus();
            try
            {
                if (await _viewModel.ACKDeviceAsync(_viewModel.PollingToken))
                {
                    await FlashInfoAsync(ChromeText.Get("CommandSent"));
                }
                else ShowCommandResult(false, "", null);
            }
            catch (OperationCanceledException) { }
            catch (Exception ex) { MessageBox.Show(string.Format(Strings.CommandFailedMessage, ex.Message), Strings.CommunicationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Backs up the device EEPROM to a file chosen by the user. The progress bar and reporter
        /// are prepared only after the dialog is accepted, so cancelling it leaves the UI
        /// unchanged.
        /// </summary>
        private async void btnBackupEEPROMToHex_Click(object sender, EventArgs e)
        {
            using (var saveDialog = new SaveFileDialog())
            {
                saveDialog.Filter = Strings.EepromHexFilter;
                saveDialog.Title = Strings.EepromBackupTitle;
                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    var progressReporter = new Progress<int>(value => {
                        this.progressBar1.Value = value;
                    });

                    // Configurar UI de progreso
                    progressBar1.Value = 0;
                    progressBar1.Visible = true;

                    try
                    {
                        // Live update is paused so polling does not compete with the memory
                        // transfer. It is turned back on, following the checkbox, once the backup
                        // ends, whether it succeeded or not.
                        _viewModel.SetLiveUpdateStatus(false); // Detener live update
                        await _viewModel.BackupEepromToHexAsync(saveDialog.FileName, progressReporter, _viewModel.PollingToken);
                        MessageBox.Show(Strings.EepromBackupSuccessMessage, Strings.SaveSuccessTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch(OperationCanceledException) { }
                    catch (Exception ex)
                    {
                        MessageBox.Show(string.Format(Strings.EepromBackupErrorMessage, ex.Message), Strings.SaveErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally
                    {
                        progressBar1.Visible = false;
                        // The IsDisposed check covers the form being closed during the await. Live
                        // update resumes only if cbLiveUpdate is still checked, so a user who had
                        // it off keeps it off.
                        if (!IsDisposed) _viewModel.SetLiveUpdateStatus(this.cbLiveUpdate.Checked); // Reactivar live update si estaba habilitado
                    }
                }
            }
        }

        /// <summary>
        /// Restores the device EEPROM from a file using the same dialog, progress and live-update
        /// handling as the backup. Only the view model call and the messages differ.
        /// </summary>
        private async void btnRestoreEEPROMFromHex_Click(object sender, EventArgs e)
        {
            using (var openDialog = new OpenFileDialog())
            {
                openDialog.Filter = Strings.EepromHexFilter;
                openDialog.Title = Strings.EepromRestoreTitle;
                if (openDialog.ShowDialog() == DialogResult.OK)
                {
                     var progressReporter = new Progress<int>(value => {
                        this.progressBar1.Value = value;
                    });
                    // Configurar UI de progreso
                    progressBar1.Value = 0;
                    progressBar1.Visible = true;

                    try
                    {
                        // Pauses and resumes live update the same way as the backup.
                        _viewModel.SetLiveUpdateStatus(false); // Detener live update
                        await _viewModel.RestoreEepromFromHexAsync(openDialog.FileName, progressReporter, _viewModel.PollingToken);
                        MessageBox.Show(Strings.EepromRestoreSuccessMessage, Strings.SaveSuccessTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                     catch(OperationCanceledException) { }
                    catch (Exception ex)
                    {
                        MessageBox.Show(string.Format(Strings.EepromRestoreErrorMessage, ex.Message), Strings.SaveErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally
                    {
                        progressBar1.Visible = false;
                        if (!IsDisposed) _viewModel.SetLiveUpdateStatus(this.cbLiveUpdate.Checked); // Reactivar live update si estaba habilitado
                    }
                }
            }
        }

        #endregion

        #region Firmware version selection

        /// <summary>
        /// Adds a Firmware menu with one item per catalog version, listed in reverse catalog order.
        /// Each item's Tag holds the version Id, which the click handler and
        /// UpdateFirmwareMenuChecks use to look the version up again. Its tooltip lists the
        /// version's folders separated by commas.
        /// </summary>
        private void BuildFirmwareMenu()
        {
            firmwareToolStripMenuItem = new ToolStripMenuItem(Strings.MenuFirmware);
            firmwareToolStripMenuItem.Name = "firmwareToolStripMenuItem";
            foreach (var version in FirmwareCatalog.Versions.Reverse<FirmwareVersionInfo>())
            {
                var item = new ToolStripMenuItem(version.ToString());
                item.Tag = version.Id;
                item.ToolTipText = string.Join(", ", version.Folders);
                item.Click += MnuFirmware_Click;
                firmwareToolStripMenuItem.DropDownItems.Add(item);
            }
            // The menu is inserted just before the help item. If that item is not in the strip,
            // IndexOf returns -1 and the menu is appended at the end.
            int idx = menuStrip1.Items.IndexOf(ayudaToolStripMenuItem);
            menuStrip1.Items.Insert(idx < 0 ? menuStrip1.Items.Count : idx, firmwareToolStripMenuItem);
        }

        /// <summary>
        /// Checks the item whose Id equals the view model's target version, and appends the
        /// detected suffix to any item whose version matches the device firmware SID. When offline
        /// or without a view model, 0 is passed to MatchesSid instead of a device SID. Items
        /// without a string Tag or with an Id unknown to the catalog are skipped.
        /// </summary>
        private void UpdateFirmwareMenuChecks()
        {
            if (firmwareToolStripMenuItem == null) return;
            var target = _viewModel?.TargetVersion;
            var sid = _viewModel != null && _viewModel.IsOnline ? _viewModel.FirmwareSID : (ushort)0;
            foreach (ToolStripMenuItem item in firmwareToolStripMenuItem.DropDownItems.OfType<ToolStripMenuItem>())
            {
                var id = item.Tag as string;
                if (id == null) continue;
                var version = FirmwareCatalog.ById(id);
                if (version == null) continue;
                item.Checked = target != null && target.Id == id;
                item.Text = version.ToString() + (version.MatchesSid(sid) ? Strings.FirmwareDetectedSuffix : "");
            }
        }

        /// <summary>
        /// Builds the localized labels that ToSummary uses for each kind of migration outcome. A
        /// new object is created on every call, so it follows the current language strings.
        /// </summary>
        private static MigrationResult.SummaryLabels MigrationLabels()
        {
            return new MigrationResult.SummaryLabels
            {
                Migrated = Strings.FirmwareMigratedLabel,
                Dropped = Strings.FirmwareDroppedLabel,
                Defaulted = Strings.FirmwareDefaultedLabel,
                Failed = Strings.FirmwareFailedLabel,
                More = Strings.FirmwareMoreLabel
            };
        }

        /// <summary>
        /// BeginInvoke queues the work to run later on the UI thread, after the current handler
        /// returns. The disposed check covers the form closing in between. The list refresh, menu
        /// checks and dirty marking then see the rebound configuration. Only one asterisk is ever
        /// added to the title.
        /// </summary>
        private void MarkDirtyAfterRebind()
        {
            BeginInvoke(new Action(() =>
            {
                if (IsDisposed || Disposing) return;
                UpdateLiveParameterList();
                UpdateFirmwareMenuChecks();
                _isDirty = true;
                if (!this.Text.EndsWith("*")) this.Text = this.Text + "*";
            }));
        }

        /// <summary>
        /// Switches the target firmware after confirmation. Picking the version already targeted
        /// only refreshes the checkmarks. Otherwise SelectFirmwareVersion returns the migration
        /// result, the form is marked dirty, and a summary is shown with a warning icon when
        /// parameters were lost.
        /// </summary>
        private void MnuFirmware_Click(object sender, EventArgs e)
        {
            if (!(sender is ToolStripMenuItem item) || _viewModel == null) return;
            if (!(item.Tag is string id)) return;
            var version = FirmwareCatalog.ById(id);
            if (version == null) return;

            if (id == _viewModel.TargetVersion.Id)
            {
                UpdateFirmwareMenuChecks();
                return;
            }

            if (MessageBox.Show(
                    string.Format(Strings.FirmwareSwitchConfirmMessage, version.Label),
                    Strings.FirmwareSwitchTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            var result = _viewModel.SelectFirmwareVersion(id);
            MarkDirtyAfterRebind();
            MessageBox.Show(result.ToSummary(MigrationLabels(), 15),
                Strings.FirmwareMigrationTitle, MessageBoxButtons.OK,
                result.HasLosses ? MessageBoxIcon.Warning : MessageBoxIcon.Information);
        }

        #endregion

        /// <summary>
        /// Puts the checkmark on the menu item of the active language.
        /// Called when the user declines a switch.
        /// </summary>
        private void UpdateLanguageCheckmark()
        {
            // Any stored language other than these two leaves both items unchecked.
            string lang = _settingsService.UserLanguage;
            englishToolStripMenuItem.Checked = lang == "en-US";
            spanishToolStripMenuItem.Checked = lang == "es-UY";
        }

        /// <summary>
        /// Maps the clicked item to a culture name and asks the shell to switch language. The shell
        /// receives the dirty flag and the settings service, and the outcome decides whether the
        /// checkmarks need restoring.
        /// </summary>
        private void MnuLanguage_Click(object sender, EventArgs e)
        {
            if (!(sender is ToolStripMenuItem item)) return;
            string newLang;
            if (item == englishToolStripMenuItem) newLang = "en-US";
            else if (item == spanishToolStripMenuItem) newLang = "es-UY";
            else newLang = "";

            // The callback sets _isReloadingForLanguage before raising LanguageChanged, so
            // handlers of that event already see the flag set.
            if (!_shell.SwitchLanguage(newLang, _isDirty, _settingsService, () =>
            {
                _isReloadingForLanguage = true;
                LanguageChanged?.Invoke(this, EventArgs.Empty);
            }))
            {
                // User declined: restore the checkmark
                UpdateLanguageCheckmark();
            }
        }

        #region Input and Output management
        /// <summary>
        /// Value mapping for digital inputs: 255 is Not Used, 0 to 15 are DigIn_0 to DigIn_15, and
        /// 16 to 19 are FastIn_0 to FastIn_3. For example, value 18 displays as FastIn_2.
        /// </summary>
        private List<InputOutputOption> CreateDigitalInputOptions()
        {
            var options = new List<InputOutputOption>();

            // Add "Not Used" option
            options.Add(new InputOutputOption { DisplayName = Strings.InputOutputNotUsed, AssociatedValue = 255 });

            // Add options for DigIn_0 to DigIn_15
            for (byte i = 0; i < 16; i++)
            {
                string name = "DigIn_" + i.ToString();
                options.Add(new InputOutputOption { DisplayName = name, AssociatedValue = i });
            }

            // Add options for FastIn_0 to FastIn_3
            for (byte i = 16; i < 20; i++)
            {
                // Subtracting 16 restarts the display numbering at zero: i = 16 gives FastIn_0 and
                // i = 19 gives FastIn_3.
                string name = "FastIn_" + (i - 16).ToString();
                options.Add(new InputOutputOption { DisplayName = name, AssociatedValue = i });
            }

            return options;
        }

        /// <summary>
        /// Value mapping for digital outputs: 255 is Not Used, 0 to 15 are DigOut_0 to DigOut_15,
        /// and 16 to 23 are Relay_0 to Relay_7, so value 21 shows Relay_5. The same relay has a
        /// different AssociatedValue here than in CreateRelayOutputOptions, so each value only has
        /// meaning within its own list.
        /// </summary>
        private List<InputOutputOption> CreateDigitalOutputOptions()
        {
            var options = new List<InputOutputOption>();

            // Add "Not Used" option
            options.Add(new InputOutputOption { DisplayName = Strings.InputOutputNotUsed, AssociatedValue = 255 });

            // Add options for DigOut_0 to DigOut_15
            for (byte i = 0; i < 16; i++)
            {
                string name = "DigOut_" + i.ToString();
                options.Add(new InputOutputOption { DisplayName = name, AssociatedValue = i });
            }

            // Add options for Relay_0 to Relay_7
            for (byte i = 16; i < 24; i++)
            {
                string name = "Relay_" + (i - 16).ToString();
                options.Add(new InputOutputOption { DisplayName = name, AssociatedValue = i });
            }

            return options;
        }

        /// <summary>
        /// Relay-only list: 255 is Not Used and 0 to 7 map directly to Relay_0 to Relay_7.
        /// </summary>
        private List<InputOutputOption> CreateRelayOutputOptions()
        {
            var options = new List<InputOutputOption>();

            // Add "Not Used" option
            options.Add(new InputOutputOption { DisplayName = Strings.InputOutputNotUsed, AssociatedValue = 255 });

            // Add options for Relay_0 to Relay_7
            for (byte i = 0; i < 8; i++)
            {
                string name = "Relay_" + i.ToString();
                options.Add(new InputOutputOption { DisplayName = name, AssociatedValue = i });
            }
            return options;
        }
        
        /// <summary>
        /// Engine list: 255 is Not Used and 0 to 3 map directly to Engine_0 to Engine_3.
        /// </summary>
        private List<InputOutputOption> CreateEngineOutputOptions()
        {
            var options = new List<InputOutputOption>();

            // Add "Not Used" option
            options.Add(new InputOutputOption { DisplayName = Strings.InputOutputNotUsed, AssociatedValue = 255 });

            // Add options for Engine_0 to Engine_3
            for (byte i = 0; i < 4; i++)
            {
                string name = "Engine_" + i.ToString();
                options.Add(new InputOutputOption { DisplayName = name, AssociatedValue = i });
            }
            return options;
        }
        /// <summary>
        /// ACK levels are only 0, 1 and 2 with localized names. Unlike the other lists, there is no
        /// Not Used entry with value 255.
        /// </summary>
        private List<InputOutputOption> CreateACKLevelOptions()
        {
            var options = new List<InputOutputOption>
            {
                new InputOutputOption { DisplayName = Strings.ACKLevel0, AssociatedValue = 0 },
                new InputOutputOption { DisplayName = Strings.ACKLevel1, AssociatedValue = 1 },
                new InputOutputOption { DisplayName = Strings.ACKLevel2, AssociatedValue = 2 }
            };

            return options;
        }
        #endregion
    }
}

/*
 * Binds the form's controls to parameters of the view model's current configuration, looked up by
 * string keys such as "RPM_Ch2_Name", and keeps those bindings and the list of live-polled
 * parameters in step with the selected tab and channel. Combo boxes get their option lists first;
 * after that each Bind* method rebinds one group of controls. Every binder switches off and clears
 * a control's old bindings, then binds it to the parameter found by key, or disables the control
 * when there is no configuration or no such parameter. Format and Parse handlers turn
 * tenths-scaled integers into decimals and status bytes into text, and back. The shared _isLoading
 * flag is set before a rebind and cleared by a queued BeginInvoke, so the channel-combo handlers
 * ignore the index changes that the rebinding itself raises.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EvtenexConf.Core;

namespace MultinV5.UI
{
    partial class MultinV5
    {
        /// <summary>
        /// Must run before any Bind* call: a combo bound through SelectedValue needs its DataSource
        /// and ValueMember already set, or the parameter's value has no option to match. The
        /// creator is called once for each combo.
        /// </summary>
        private void InitializeComboBoxes()
        {
            // Cargar COMBOS COMUNES
            AssociateCBWithCreator(cbGrallocalAckInput, CreateDigitalInputOptions);
            AssociateCBWithCreator(cbGrallocalAckLevel, CreateACKLevelOptions);
            AssociateCBWithCreator(cbGrallocalAckEstados, CreateDigitalInputOptions);
            AssociateCBWithCreator(cbGrallocalTestLights, CreateDigitalInputOptions);
            AssociateCBWithCreator(cbGrallocalORSInput, CreateDigitalInputOptions);
            AssociateCBWithCreator(cbGralrelayAlarmaGeneral, CreateRelayOutputOptions);
            AssociateCBWithCreator(cbGrallocalORSLEDOutput, CreateDigitalOutputOptions);

            AssociateCBWithCreator(cbRPMLAlEnableIn, CreateDigitalInputOptions);
            AssociateCBWithCreator(cbRPMOSLed, CreateDigitalOutputOptions);
            AssociateCBWithCreator(cbRPMAlarmRelay, CreateRelayOutputOptions);
            AssociateCBWithCreator(cbRPMShutdownRelay, CreateRelayOutputOptions);
            AssociateCBWithCreator(cbRPMLAlEnableLED, CreateDigitalOutputOptions);
            AssociateCBWithCreator(cbRPMSPLedOut, CreateDigitalOutputOptions);

            AssociateCBWithCreator(cbDigOutNmbr, CreateDigitalOutputOptions);
            AssociateCBWithCreator(cbDigAlarmRelay, CreateRelayOutputOptions);
            AssociateCBWithCreator(cbDigShutdownEngine, CreateEngineOutputOptions);

            AssociateCBWithCreator(cbAnaOutNmbr, CreateDigitalOutputOptions);
            AssociateCBWithCreator(cbAnaAlarmRelay, CreateRelayOutputOptions);
            AssociateCBWithCreator(cbAnaShutdownEngine, CreateEngineOutputOptions);


            // AddMissingLabels reads cbGralModeUART2's Left, Top and Height, so it relies on the
            // designer layout already being in place.
            AddMissingLabels();

        }

        private void AddMissingLabels()
        {
            // The label runs from x = 4 to 10 px short of the combo and is never narrower than 60.
            // For example, a combo at Left 150 gives a width of 140, and one at Left 50 still
            // gives 60. Right alignment puts the text next to the combo.
            var lblModeUART2 = new Label
            {
                Name = "lblModeUART2",
                AutoSize = false,
                Text = Strings.Lbl_ModeUART2,
                BackColor = Color.Transparent,
                TextAlign = ContentAlignment.MiddleRight,
                Size = new Size(Math.Max(60, cbGralModeUART2.Left - 10), cbGralModeUART2.Height),
                Location = new Point(4, cbGralModeUART2.Top)
            };
            tabPageGenerales.Controls.Add(lblModeUART2);
            // Brought to the front so it draws above any designer control in the tab that overlaps
            // it.
            lblModeUART2.BringToFront();

            // label84 is hidden and cbRPMSPLedOut is moved to the same x as nudRPMSPRPM, so the
            // set-point LED combo lines up with the set-point RPM field above it.
            label84.Visible = false;
            cbRPMSPLedOut.Left = nudRPMSPRPM.Left;
        }
        
        /// <summary>
        /// SelectedValue returns the chosen option's AssociatedValue, and that is what a
        /// SelectedValue binding writes to the parameter. DisplayName is only the text shown in the
        /// list.
        /// </summary>
        private void AssociateCBWithCreator(ComboBox control, Func<List<InputOutputOption>> optionsCreator)
        {
            // Asigna los datos del combo al ejecutar optionsCreator()
            control.DataSource = optionsCreator();

            // Indicar al control el nombre del miembro DisplayName declarado en InputOutputOption
            control.DisplayMember = "DisplayName";

            // Indicar al control el nombre del miembro Value declarado en InputOutputOption
            control.ValueMember = "AssociatedValue";
        }

        /// <summary>
        /// Binds channel 0 on every tab whatever the channel combos show. BindControlsToViewModel
        /// uses their current selections instead.
        /// </summary>
        private void BindAllTabsToDefault()    // Al cargar todos los tabs toman la conf de default
        {
            BindGeneralControls();
            BindEngineControlsToChannel(0);
            BindAnalogControlsToChannel(0);
            BindDigitalControlsToChannel(0);
        }

        private void BindControlsToViewModel()  // Al cargar nueva conf desde el botón settings, tomar la del viewmodel
        {
            BindGeneralControls();

            // A combo with no selection (-1) would produce keys such as "RPM_Ch-1_Name", so that
            // tab is skipped and keeps its previous bindings.
            if (cbRPMSelectedChannel.SelectedIndex > -1)
                BindEngineControlsToChannel(cbRPMSelectedChannel.SelectedIndex);
            if (cbAnaSelectedChannel.SelectedIndex > -1)
                BindAnalogControlsToChannel(cbAnaSelectedChannel.SelectedIndex);
            if (cbDigitalSelectedChannel.SelectedIndex > -1)
                BindDigitalControlsToChannel(cbDigitalSelectedChannel.SelectedIndex);

        }

        /// <summary>
        /// Every key carries the channel index; for channel 2 the delay key is
        /// "RPM_Ch2_Engine_On_Delay". Delays go through the fixed-point binder, because the
        /// parameter holds tenths.
        /// </summary>
        private void BindEngineControlsToChannel(int channelIndex)
        {
            var ch = channelIndex;

            BindControl(tbRPMName, nameof(tbRPMName.Text), $"RPM_Ch{ch}_Name");
            BindControl(cbRPMEnabled, nameof(cbRPMEnabled.Checked), $"RPM_Ch{ch}_Enabled");

            BindControl(nudRPMEngineOnRPM, nameof(nudRPMEngineOnRPM.Value), $"RPM_Ch{ch}_Engine_On_RPM");
            // Shown as the stored integer divided by 10, so a stored 35 appears as 3.5.
            BindFixedPointControl(nudRPMEngineOnDelay, nameof(nudRPMEngineOnDelay.Value), $"RPM_Ch{ch}_Engine_On_Delay");

            BindControl(cbRPMOSEnabled, nameof(cbRPMOSEnabled.Checked), $"RPM_Ch{ch}_OS_Shutdown_Enable");
            BindControl(nudRPMOSRPM, nameof(nudRPMOSRPM.Value), $"RPM_Ch{ch}_Engine_OS_RPM");
            BindFixedPointControl(nudRPMOSDelay, nameof(nudRPMOSDelay.Value), $"RPM_Ch{ch}_Engine_OS_Delay");
            BindControl(cbRPMOSLed, nameof(cbRPMOSLed.SelectedValue), $"RPM_Ch{ch}_OS_Led_Out");

            BindControl(cbRPMAlarmRelay, nameof(cbRPMAlarmRelay.SelectedValue), $"RPM_Ch{ch}_Alarm_Relay_Out");
            BindControl(cbRPMShutdownRelay, nameof(cbRPMShutdownRelay.SelectedValue), $"RPM_Ch{ch}_Shutdown_Relay_Out");

            BindControl(nudRPMPpt, nameof(nudRPMPpt.Value), $"RPM_Ch{ch}_Pulses_Per_Turn");
            BindControl(nudRPMShutdownCoilMaxTime, nameof(nudRPMShutdownCoilMaxTime.Value), $"RPM_Ch{ch}_Max_T_Solenoide");
            BindControl(cbRPMLAlEnableIn, nameof(cbRPMLAlEnableIn.SelectedValue), $"RPM_Ch{ch}_LocalALEnableInput");
            BindControl(cbRPMLAlEnableLED, nameof(cbRPMLAlEnableLED.SelectedValue), $"RPM_Ch{ch}_LocalAlEnableLEDout");

            BindControl(cbRPMSPEnabled, nameof(cbRPMSPEnabled.Checked), $"RPM_Ch{ch}_SP_Habilitados");
            // Each channel change returns to the first set point. The set-point editors are then
            // bound directly, so they follow the new channel whatever the set-point combo's own
            // event does.
            cbRPMSelectedSP.SelectedIndex = 0;
            BindEngineSPControlsToChannel(ch, cbRPMSelectedSP.SelectedIndex);

            // The status bytes go through translators that swap the raw value for text; they are
            // never written back.
            BindRPMStatusControl(lblRPMStatus, nameof(lblRPMStatus.Text), $"RPM_Ch{ch}_Status");
            BindRPMOSStatusControl(lblRPMStatusOS, nameof(lblRPMStatusOS.Text), $"RPM_Ch{ch}_Status_OS");

            // The live counters, timers and set-point readouts below are bound as plain text.
            BindControl(lblRPMs, nameof(lblRPMs.Text), $"RPM_Ch{ch}_RPM");
            BindControl(lblRPMEONtmr, nameof(lblRPMEONtmr.Text), $"RPM_Ch{ch}_EON_tmr");
            BindControl(lblRPMEOFFtmr, nameof(lblRPMEOFFtmr.Text), $"RPM_Ch{ch}_EOFF_tmr");
            BindControl(lblRPMEOStmr, nameof(lblRPMEOStmr.Text), $"RPM_Ch{ch}_EOS_tmr");

            BindControl(lblRPMSP0, nameof(lblRPMSP0.Text), $"RPM_Ch{ch}_SP0");
            BindControl(lblRPMSP1, nameof(lblRPMSP1.Text), $"RPM_Ch{ch}_SP1");
            BindControl(lblRPMSP2, nameof(lblRPMSP2.Text), $"RPM_Ch{ch}_SP2");
            BindControl(lblRPMSP3, nameof(lblRPMSP3.Text), $"RPM_Ch{ch}_SP3");
            BindControl(lblRPMSP4, nameof(lblRPMSP4.Text), $"RPM_Ch{ch}_SP4");
        }

        /// <summary>
        /// The set-point index is appended to the key: channel 1, set point 3 gives
        /// "RPM_Ch1_SP_RPM3".
        /// </summary>
        private void BindEngineSPControlsToChannel(int channel, int setPoint)
        {
            BindControl(nudRPMSPRPM, nameof(nudRPMSPRPM.Value), $"RPM_Ch{channel}_SP_RPM{setPoint}");
            BindControl(nudRPMSPDelay, nameof(nudRPMSPDelay.Value), $"RPM_Ch{channel}_SP_Delay{setPoint}");
            BindControl(cbRPMSPLedOut, nameof(cbRPMSPLedOut.SelectedValue), $"RPM_Ch{channel}_SP_Dig_Out_Nmbr{setPoint}");
        }

        /// <summary>
        /// Enabled, Type and AlarmLevel are bound by SelectedIndex, so the parameter stores the
        /// combo's position. The output and relay combos use SelectedValue, which holds the
        /// option's AssociatedValue.
        /// </summary>
        private void BindDigitalControlsToChannel(int channelIndex)
        {
            var ch = channelIndex;

            BindControl(tbDigName, nameof(tbDigName.Text), $"DI_Ch{ch}_Name");
            BindControl(cbDigEnabler, nameof(cbDigEnabler.SelectedIndex), $"DI_Ch{ch}_Enabled");
            BindControl(cbDigOutNmbr, nameof(cbDigOutNmbr.SelectedValue), $"DI_Ch{ch}_DigOutNmbr");
            BindControl(cbDigContactType, nameof(cbDigContactType.SelectedIndex), $"DI_Ch{ch}_Type");


            // The alarm and shutdown delays are stored in tenths and shown divided by 10.
            BindFixedPointControl(nudDigAlarmDelay, nameof(nudDigAlarmDelay.Value), $"DI_Ch{ch}_AlarmDelay");
            BindControl(cbDigAlarmRelay, nameof(cbDigAlarmRelay.SelectedValue), $"DI_Ch{ch}_AlarmRelayOut");

            BindControl(cbDigShutdownEngine, nameof(cbDigShutdownEngine.SelectedValue), $"DI_Ch{ch}_ShutdownEngine");
            BindFixedPointControl(nudDigShutdownDelay, nameof(nudDigShutdownDelay.Value), $"DI_Ch{ch}_ShutdownDelay");
            BindControl(cbDigAlarmLevel, nameof(cbDigAlarmLevel.SelectedIndex), $"DI_Ch{ch}_AlarmLevel");


            // Read-only runtime values: lblDigStatus goes through the status translator, and the
            // others show the raw value as text.
            BindControl(lblDigValue, nameof(lblDigValue.Text), $"DI_Ch{ch}_inStatus");
            BindStatusControl(lblDigStatus, nameof(lblDigStatus.Text), $"DI_Ch{ch}_Status");
            BindControl(lblDigtmrAl, nameof(lblDigtmrAl.Text), $"DI_Ch{ch}_Debounce");
            BindControl(lblDigtmrSd, nameof(lblDigtmrSd.Text), $"DI_Ch{ch}_DebounceShutdown");
        }

        /// <summary>
        /// The plain alarm, shutdown and range limits are bound directly. The delays and the
        /// per-set-point limits go through the fixed-point conversion. The set-point groups use the
        /// key suffixes _SP0 to _SP4.
        /// </summary>
        private void BindAnalogControlsToChannel(int channelIndex)    // Al cargar nueva conf
        {
            var ch = channelIndex;

            BindControl(tbAnaName, nameof(tbAnaName.Text), $"AI_Ch{ch}_Name");
            BindControl(cbAnaEnabler, nameof(cbAnaEnabler.SelectedIndex), $"AI_Ch{ch}_Enabled");
            BindControl(cbAnaOutNmbr, nameof(cbAnaOutNmbr.SelectedValue), $"AI_Ch{ch}_DigOutNmbr");
            BindControl(cbAnaAlarmType, nameof(cbAnaAlarmType.SelectedIndex), $"AI_Ch{ch}_AlarmLevel");

            BindControl(nudAnaLowAlarm, nameof(nudAnaLowAlarm.Value), $"AI_Ch{ch}_LowAlarmLevel");
            BindControl(nudAnaHighAlarm, nameof(nudAnaHighAlarm.Value), $"AI_Ch{ch}_HighAlarmLevel");
            BindControl(nudAnaLowShutdown, nameof(nudAnaLowShutdown.Value), $"AI_Ch{ch}_LowShutdownLevel");
            BindControl(nudAnaHighShutdown, nameof(nudAnaHighShutdown.Value), $"AI_Ch{ch}_HighShutdownLevel");

            BindControl(cbAnaSensorType, nameof(cbAnaSensorType.SelectedIndex), $"AI_Ch{ch}_Type");
            BindControl(nudAnaRangeDown, nameof(nudAnaRangeDown.Value), $"AI_Ch{ch}_RangeLow");
            BindControl(nudAnaRangeUp, nameof(nudAnaRangeUp.Value), $"AI_Ch{ch}_RangeHigh");

            BindFixedPointControl(nudAnaAlarmDelay, nameof(nudAnaAlarmDelay.Value), $"AI_Ch{ch}_AlarmDelay");
            BindControl(cbAnaAlarmRelay, nameof(cbAnaAlarmRelay.SelectedValue), $"AI_Ch{ch}_AlarmRelayOut");
            BindControl(cbAnaShutdownEngine, nameof(cbAnaShutdownEngine.SelectedValue), $"AI_Ch{ch}_Shutdown_Engine");
            BindFixedPointControl(nudAnaShutdownDelay, nameof(nudAnaShutdownDelay.Value), $"AI_Ch{ch}_ShutdownDelay");
            BindControl(nudAnaADCDown, nameof(nudAnaADCDown.Value), $"AI_Ch{ch}_ADCRangeLow");
            BindControl(nudAnaADCUp, nameof(nudAnaADCUp.Value), $"AI_Ch{ch}_ADCRangeHigh");

            // This checkbox's key belongs to the same _SP family as the set-point limits below.
            BindControl(cbAnaEnableZoneAlarm, nameof(cbAnaEnableZoneAlarm.Checked), $"AI_Ch{ch}_SP_ZoneAlarmEnabled");

            BindFixedPointControl(nudAnaLowAlarmSP0, "Value", $"AI_Ch{ch}_LowAlarmLevel_SP0");
            BindFixedPointControl(nudAnaHighAlarmSP0, "Value", $"AI_Ch{ch}_HighAlarmLevel_SP0");
            BindFixedPointControl(nudAnaLowShutdownSP0, "Value", $"AI_Ch{ch}_LowShutdownLevel_SP0");
            BindFixedPointControl(nudAnaHighShtdwnSP0, "Value", $"AI_Ch{ch}_HighShutdownLevel_SP0");

            BindFixedPointControl(nudAnaLowAlarmSP1, "Value", $"AI_Ch{ch}_LowAlarmLevel_SP1");
            BindFixedPointControl(nudAnaHighAlarmSP1, "Value", $"AI_Ch{ch}_HighAlarmLevel_SP1");
            BindFixedPointControl(nudAnaLowShutdownSP1, "Value", $"AI_Ch{ch}_LowShutdownLevel_SP1");
            BindFixedPointControl(nudAnaHighShtdwnSP1, "Value", $"AI_Ch{ch}_HighShutdownLevel_SP1");

            BindFixedPointControl(nudAnaLowAlarmSP3, "Value", $"AI_Ch{ch}_LowAlarmLevel_SP2");
            BindFixedPointControl(nudAnaHighAlarmSP3, "Value", $"AI_Ch{ch}_HighAlarmLevel_SP2");
            BindFixedPointControl(nudAnaLowShutdownSP3, "Value", $"AI_Ch{ch}_LowShutdownLevel_SP2");
            BindFixedPointControl(nudAnaHighShtdwnSP2, "Value", $"AI_Ch{ch}_HighShutdownLevel_SP2");

            BindFixedPointControl(nudAnaLowAlarmSP4, "Value", $"AI_Ch{ch}_LowAlarmLevel_SP3");
            BindFixedPointControl(nudAnaHighAlarmSP4, "Value", $"AI_Ch{ch}_HighAlarmLevel_SP3");
            BindFixedPointControl(nudAnaLowShutdownSP4, "Value", $"AI_Ch{ch}_LowShutdownLevel_SP3");
            BindFixedPointControl(nudAnaHighShtdwnSP4, "Value", $"AI_Ch{ch}_HighShutdownLevel_SP3");

            BindFixedPointControl(nudAnaLowAlarmSP5, "Value", $"AI_Ch{ch}_LowAlarmLevel_SP4");
            BindFixedPointControl(nudAnaHighAlarmSP5, "Value", $"AI_Ch{ch}_HighAlarmLevel_SP4");
            BindFixedPointControl(nudAnaLowShutdownSP5, "Value", $"AI_Ch{ch}_LowShutdownLevel_SP4");
            BindFixedPointControl(nudAnaHighShtdwnSP5, "Value", $"AI_Ch{ch}_HighShutdownLevel_SP4");

            // Formatting is on with "F2", so a numeric value shows two decimals: 12.3456 appears
            // as "12.35".
            BindControl(lblAnaValue, nameof(lblAnaValue.Text), $"AI_Ch{ch}_Value", true, "F2");
            BindControl(lblAnaADCCValue, nameof(lblAnaADCCValue.Text), $"AI_Ch{ch}_ValueHEX");
            BindStatusControl(lblAnaStatus, nameof(lblAnaStatus.Text), $"AI_Ch{ch}_Status");
            BindControl(lblAnaTmrAlarma, nameof(lblAnaTmrAlarma.Text), $"AI_Ch{ch}_Debounce");
            BindControl(lblAnaTmrShutdown, nameof(lblAnaTmrShutdown.Text), $"AI_Ch{ch}_DebounceShutdown");
        }

        /// <summary>
        /// The general keys carry no channel index, so these bindings are the same whichever
        /// channel combos are selected.
        /// </summary>
        private void BindGeneralControls()    // Al cargar nueva conf
        {
            BindControl(nudGral_MBS_Address, nameof(nudGral_MBS_Address.Value), $"_MBS_Address");
            BindControl(nudGralBaudRateUART1, nameof(nudGralBaudRateUART1.Value), $"BaudRateUART1");
            BindControl(nudGralBaudRateUART2, nameof(nudGralBaudRateUART2.Value), $"BaudRateUART2");

            BindControl(cbGralModeUART2, nameof(cbGralModeUART2.SelectedIndex), $"ModeUART2");

            BindControl(cbGrallocalAckInput, nameof(cbGrallocalAckInput.SelectedValue), $"localAckInput");
            BindControl(cbGrallocalAckLevel, nameof(cbGrallocalAckLevel.SelectedValue), $"localAckGeneralLevel");
            BindControl(cbGrallocalAckEstados, nameof(cbGrallocalAckEstados.SelectedValue), $"localAckEstados");
            BindControl(cbGrallocalTestLights, nameof(cbGrallocalTestLights.SelectedValue), $"localTestLight");

            BindControl(cbGrallocalORSInput, nameof(cbGrallocalORSInput.SelectedValue), $"localORSInput");
            BindControl(cbGrallocalORSLEDOutput, nameof(cbGrallocalORSLEDOutput.SelectedValue), $"localORSLEDOutput");

            BindControl(cbGralrelayAlarmaGeneral, nameof(cbGralrelayAlarmaGeneral.SelectedValue), $"relayAlarmaGeneral");

            // The Modbus error counters are bound to Text, so each counter shows its number as
            // plain text.
            BindControl(cntrMB_CRCNOK, nameof(cntrMB_CRCNOK.Text), $"MBS_ErCount_BadCRC");
            BindControl(cntrMB_PTS, nameof(cntrMB_PTS.Text), $"MBS_ErCount_PacketTooShort");
            BindControl(cntrMB_WA, nameof(cntrMB_WA.Text), $"MBS_ErCount_WrongAddress");
            BindControl(cntrMB_NMA, nameof(cntrMB_NMA.Text), $"MBS_ErCount_NotMyAddress");
            BindControl(cntrMB_IA, nameof(cntrMB_IA.Text), $"MBS_ErCount_IllegalAction");
            BindControl(cntrMB_OK, nameof(cntrMB_OK.Text), $"MBS_ErCount_OK");
        }

        // Mono leaves a cleared binding hooked to its control and parameter, so it would keep copying values
        // between them (e.g. into the previous channel): it is switched off before it is cleared.
        private static void SwitchOffBindings(Control control)
        {
            // This must run before DataBindings.Clear, because once cleared the old bindings can
            // no longer be reached from the control. It only changes their modes and does not
            // touch the collection while iterating it.
            foreach (Binding old in control.DataBindings)
            {
                old.ControlUpdateMode = ControlUpdateMode.Never;
                old.DataSourceUpdateMode = DataSourceUpdateMode.Never;
            }
        }

        /// <summary>
        /// The binding is two-way, pushing each change to the parameter as it happens, unless the
        /// parameter is read-only, in which case it never writes back. With no configuration, the
        /// method returns before clearing, so the old bindings stay and only the control is
        /// disabled.
        /// </summary>
        private void BindControl(System.Windows.Forms.Control control, string propertyName, string parameterKey, bool formattingEnabled = false, string formatString = null)
        {
            if (_viewModel == null || _viewModel.CurrentConfig == null)
            {
                control.Enabled = false;
                return; // Sale para evitar el NullReferenceException
            }

            // Limpiamos los enlaces viejos del control
            SwitchOffBindings(control);
            control.DataBindings.Clear();

            // A null result, meaning no parameter under this key, is handled below by disabling
            // the control.
            var param = _viewModel.CurrentConfig.GetParameter(parameterKey);

            if (param != null)
            {
                // Re-enabled here because an earlier bind to a key that was missing may have left
                // the control disabled.
                control.Enabled = true;

                // Si el formatString viene en null (como en los ComboBox o CheckBox), Windows Forms lo ignora y usa el enlace estándar.
                control.DataBindings.Add(propertyName, param, "Value", formattingEnabled, param.IsReadOnly ? DataSourceUpdateMode.Never : DataSourceUpdateMode.OnPropertyChanged, null, formatString);
            }
            else
            {
                control.Enabled = false;
            }
        }

        /// <summary>
        /// Always one-way. The Format handler replaces the status byte with text before the control
        /// sees it.
        /// </summary>
        private void BindStatusControl(System.Windows.Forms.Control control, string propertyName, string parameterKey, bool formattingEnabled = true)
        {
            if (_viewModel == null || _viewModel.CurrentConfig == null)
            {
                control.Enabled = false;
                return; // Sale para evitar el NullReferenceException
            }

            // Limpiamos los enlaces viejos del control
            SwitchOffBindings(control);
            control.DataBindings.Clear();

            var param = _viewModel.CurrentConfig.GetParameter(parameterKey);

            if (param != null)
            {
                var binding = new System.Windows.Forms.Binding(
                    propertyName,
                    param,
                    "Value",
                    formattingEnabled,
                    DataSourceUpdateMode.Never);   // shown only: Mono would write the shown text back

                // Format runs each time the parameter's value is pushed into the control.
                binding.Format += ChannelStatusBinding_Format;

                control.DataBindings.Add(binding);
            }
            else
            {
                control.Enabled = false;
            }
        }

        /// <summary>
        /// Same pattern as BindStatusControl, but the byte is translated as an engine state.
        /// </summary>
        private void BindRPMStatusControl(System.Windows.Forms.Control control, string propertyName, string parameterKey, bool formattingEnabled = true)
        {
            if (_viewModel == null || _viewModel.CurrentConfig == null)
            {
                control.Enabled = false;
                return;
            }

            SwitchOffBindings(control);
            control.DataBindings.Clear();
            var param = _viewModel.CurrentConfig.GetParameter(parameterKey);

            if (param != null)
            {
                var binding = new System.Windows.Forms.Binding(
                    propertyName,
                    param,
                    "Value",
                    formattingEnabled,
                    DataSourceUpdateMode.Never);   // shown only: Mono would write the shown text back

                // Enganchamos nuestra traductora
                binding.Format += ChannelRPMStatusBinding_Format;

                control.DataBindings.Add(binding);
            }
        }

        /// <summary>
        /// Same pattern again, with the overspeed-state translator.
        /// </summary>
        private void BindRPMOSStatusControl(System.Windows.Forms.Control control, string propertyName, string parameterKey, bool formattingEnabled = true)
        {
            if (_viewModel == null || _viewModel.CurrentConfig == null)
            {
                control.Enabled = false;
                return;
            }

            SwitchOffBindings(control);
            control.DataBindings.Clear();
            var param = _viewModel.CurrentConfig.GetParameter(parameterKey);

            if (param != null)
            {
                var binding = new System.Windows.Forms.Binding(
                    propertyName,
                    param,
                    "Value",
                    formattingEnabled,
                    DataSourceUpdateMode.Never);   // shown only: Mono would write the shown text back

                // Enganchamos nuestra traductora
                binding.Format += ChannelRPMOSStatusBinding_Format;

                control.DataBindings.Add(binding);
            }
        }

        /// <summary>
        /// Always two-way with formatting, whatever the parameter's IsReadOnly says. Format divides
        /// by 10 on the way into the control, and Parse multiplies by 10 on the way back.
        /// </summary>
        private void BindFixedPointControl(System.Windows.Forms.Control control, string propertyName, string parameterKey)
        {
            if (_viewModel == null || _viewModel.CurrentConfig == null)
            {
                control.Enabled = false;
                return;
            }

            SwitchOffBindings(control);
            control.DataBindings.Clear();
            var param = _viewModel.CurrentConfig.GetParameter(parameterKey);

            if (param != null)
            {
                // Forzamos el parámetro formattingEnabled a true para usar nuestros eventos Format y Parse
                var binding = new System.Windows.Forms.Binding(
                    propertyName,
                    param,
                    "Value",
                    true,
                    DataSourceUpdateMode.OnPropertyChanged);

                // Enganchamos los eventos de conversión
                binding.Format += FixedPoint_Format;
                // Parse runs when the control's value is written back to the parameter, on every
                // change because of OnPropertyChanged.
                binding.Parse += FixedPoint_Parse;

                control.DataBindings.Add(binding);
            }
            else
            {
                control.Enabled = false;
            }
        }

        // Convierte el valor entero de la memoria a un decimal para la UI
        private void FixedPoint_Format(object sender, System.Windows.Forms.ConvertEventArgs e)
        {
            // A null or any non-IConvertible value passes through unchanged. For example, 125
            // becomes 12.5m.
            if (e.Value is IConvertible)
            {
                // Dividimos entre 10.0m (decimal de .NET) usando notación literal 'm'
                e.Value = Convert.ToDecimal(e.Value) / 10.0m;
            }
        }
        // Convierte el valor decimal de la UI al entero de 2 bytes para la memoria
        private void FixedPoint_Parse(object sender, System.Windows.Forms.ConvertEventArgs e)
        {
            // The reverse of FixedPoint_Format: 3.5 becomes 35. Convert.ToInt16 rounds to the
            // nearest integer with ties to even, so 12.34 gives 123 and 0.25 gives 2. Values above
            // 3276.7 or below -3276.8 make it throw OverflowException.
            if (e.Value is IConvertible)
            {
                decimal uiValue = Convert.ToDecimal(e.Value);

                // Multiplicamos por 10.0m y convertimos a Int16
                e.Value = Convert.ToInt16(uiValue * 10.0m);
            }
        }

        // Traduce el UInt8 del PIC a String para la UI
        private void ChannelStatusBinding_Format(object sender, System.Windows.Forms.ConvertEventArgs e)
        {
            object val = e.Value;

            // Only a byte is translated; a value of any other type reaches the control unchanged.
            // The enum members are cast to byte so they can serve as case labels, and any byte not
            // listed shows StatusUnknown.
            if (val is byte byteVal)
            {
                switch (byteVal)
                {
                    case (byte)DevicePinState.STATUS_NORMAL: e.Value = Strings.StatusNormal; break;
                    case (byte)DevicePinState.ALARM_NACKED: e.Value = Strings.StatusAlarmNACK; break;
                    case (byte)DevicePinState.ALARM_ACKED: e.Value = Strings.StatusAlarmACK; break;
                    case (byte)DevicePinState.SHUTDOWN_NACKED: e.Value = Strings.StatusShutdownNACK; break;
                    case (byte)DevicePinState.SHUTDOWN_ACKED: e.Value = Strings.StatusShutdownACK; break;
                    default: e.Value = Strings.StatusUnknown; break;
                }
            }
        }

        // Traduce el UInt8 del PIC a String para la UI
        private void ChannelRPMStatusBinding_Format(object sender, System.Windows.Forms.ConvertEventArgs e)
        {
            object val = e.Value;

            // State 0 is matched through DeviceEngineState.OFF, and states 1 to 5 by their raw
            // numbers. Anything else shows StatusUnknown.
            if (val is byte byteVal)
            {
                switch (byteVal)
                {
                    case (byte)DeviceEngineState.OFF: e.Value = Strings.StatusRPMOff; break;
                    case 1: e.Value = Strings.StatusRPMStarting; break;
                    case 2: e.Value = Strings.StatusRPMRunning; break;
                    case 3: e.Value = Strings.StatusRPMStoppingNormal; break;
                    case 4: e.Value = Strings.StatusRPMStoppingAlarm; break;
                    case 5: e.Value = Strings.StatusRPMStoppedAlarm; break;
                    default: e.Value = Strings.StatusUnknown; break;
                }
            }
        }

        // Traduce el UInt8 del PIC a String para la UI
        private void ChannelRPMOSStatusBinding_Format(object sender, System.Windows.Forms.ConvertEventArgs e)
        {
            object val = e.Value;

            // The four overspeed states are matched through DeviceEngineOS_State; any other byte
            // shows StatusUnknown.
            if (val is byte byteVal)
            {
                switch (byteVal)
                {
                    case (byte)DeviceEngineOS_State.OS_NORMAL: e.Value = Strings.StatusRPM_OS_Normal; break;
                    case (byte)DeviceEngineOS_State.OS_POSSIBLE: e.Value = Strings.StatusRPM_OS_Possible; break;
                    case (byte)DeviceEngineOS_State.OS_ALARM_NACK: e.Value = Strings.StatusRPM_OS_NACK; break;
                    case (byte)DeviceEngineOS_State.OS_ALARM_ACK: e.Value = Strings.StatusRPM_OS_ACK; break;
                    default: e.Value = Strings.StatusUnknown; break;
                }
            }
        }

        // Metodo que se encarga de cambiar la lista de parametros segun la pestaña activa
        private void UpdateLiveParameterList()
        {
            // With no configuration the live list is left as it was.
            if (_viewModel == null || _viewModel.CurrentConfig == null) return;

            // Si estamos en modo test, la lista contiene TODOS los parámetros Polled
            if (_live != null && _live.IsActive)
            {
                // In live test mode, every parameter that MultinLive.IsPolled accepts is polled,
                // whichever tab is showing.
                _viewModel.SetLiveParameters(_viewModel.CurrentConfig.Parameters.Where(MultinLive.IsPolled));
                return;
            }

            // Modo polleo por pestaña
            string category = null;
            // The category combines the tab and its selected channel: the Analog tab on channel 2
            // gives "Analog2". A channel combo with no selection gives a suffix of -1.
            if (tabConfig.SelectedTab == tabPageGenerales)
                category = "ModbusCounters";
            else if (tabConfig.SelectedTab == tabPageRPMs)
                category = $"RPM{cbRPMSelectedChannel.SelectedIndex}";
            else if (tabConfig.SelectedTab == tabPageAnalog)
                category = $"Analog{cbAnaSelectedChannel.SelectedIndex}";
            else if (tabConfig.SelectedTab == tabPageDigital)
                category = $"Digital{cbDigitalSelectedChannel.SelectedIndex}";

            // Only read-only parameters of that category are polled. Any tab not listed leaves the
            // category null, so an empty list is set and nothing is polled.
            var filteredParams = category != null
                ? _viewModel.CurrentConfig.Parameters.Where(p => p.IsReadOnly && p.Category == category)
                : Enumerable.Empty<Parameter>();

            _viewModel.SetLiveParameters(filteredParams);
        }

        private void ViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The event can arrive from a non-UI thread. Invoke runs each block synchronously on
            // the UI thread, and disposal is checked again inside because the form may close
            // before the block runs. An IsOnline change runs both the first and second blocks.
            if (IsDisposed || Disposing) return;

            // Actualiza la UI en el hilo correcto
            if (e.PropertyName == nameof(_viewModel.IsOnline))
            {
                Invoke(new MethodInvoker(() =>
                {
                    if (IsDisposed || Disposing) return;
                    UpdateUiForConnectionStatus();
                }));
            }

            // Actualiza las marcas del menú de firmware
            if (e.PropertyName == nameof(_viewModel.TargetVersion) ||
                e.PropertyName == nameof(_viewModel.FirmwareSID) ||
                e.PropertyName == nameof(_viewModel.IsOnline))
            {
                Invoke(new MethodInvoker(() =>
                {
                    if (IsDisposed || Disposing) return;
                    UpdateFirmwareMenuChecks();
                }));
            }

            // Cuando se carga una nueva configuración, actualiza la UI
            if (e.PropertyName == nameof(_viewModel.CurrentConfig))
            {
                Invoke(new MethodInvoker(() =>
                {
                    if (IsDisposed || Disposing) return;

                    // _isLoading stays true while the bindings are rebuilt. Any
                    // SelectedIndexChanged raised by binding during this pass returns early,
                    // instead of rebinding a channel from the new configuration a second time.
                    _isLoading = true; // Activamos la ventana de tiempo para ignorar eventos
                    // Al cargar una nueva config, siempre hay que actualizar la UI
                    BindControlsToViewModel();
                    UpdateLiveParameterList();

                    // A freshly loaded configuration has no unsaved edits. TrimEnd removes every
                    // trailing '*', not just one.
                    _isDirty = false;
                    // Quitamos el asterisco del título
                    this.Text = this.Text.TrimEnd('*');
                    // Esperamos a que los enlaces de datos (y sus eventos de UI) terminen de renderizar
                    BeginInvoke(new Action(() =>
                    {
                        if (!IsDisposed && !Disposing)
                            _isLoading = false; // Reactivamos los eventos para el usuario
                    }));
                }));
            }

        }

        /// <summary>
        /// Connect, settings and their menu items are enabled only while offline, and disconnect
        /// only while online. The live groups need the device online and the Live Update box
        /// checked.
        /// </summary>
        private void UpdateUiForConnectionStatus()
        {
            var isOnline = _viewModel.IsOnline;
            var isLiveUpdating = cbLiveUpdate.Checked;

            // Reads the status text from _communicator, so the view model must already hold the
            // connection state it reports.
            stsLabel.Text = _communicator.GetStatusString();
            UpdateDeviceBadge();

            // Actualizacion del menú y de los botones de conectar y guardar configuración
            buttonConnect.Enabled = !isOnline;
            buttonSettings.Enabled = !isOnline;
            buttonDisconnect.Enabled = isOnline;

            conectarToolStripMenuItem.Enabled = !isOnline;
            desconectarToolStripMenuItem.Enabled = isOnline;
            ajustesToolStripMenuItem.Enabled = !isOnline;

            // Herramientas
            _shell.SetCommandsEnabled(isOnline);

            // Actualizacion del checkBox Live Update y de los grupos en vivo
            cbLiveUpdate.Enabled = isOnline;
            gbGeneralLiveUpdates.Enabled = isOnline && isLiveUpdating;
            gbAnalogLiveUpdates.Enabled = isOnline && isLiveUpdating;
            gb1WireLiveUpdates.Enabled = isOnline && isLiveUpdating;
            gbDigitalLiveUpdates.Enabled = isOnline && isLiveUpdating;
        }

        // Metodo que se ejecuta al cambiar de pestaña en la tab principal
        private void tabConfig_SelectedIndexChanged(object sender, EventArgs e)
        {
            // _isLoading was set in tabConfig_Selecting. The tab's controls are rebound to the
            // selected channels and polling switches to the new tab's category before the flag is
            // cleared on the queued call.
            BindControlsToViewModel();
            UpdateLiveParameterList();

            // Forzar la desactivación del modo carga después de que terminen los eventos pendientes
            BeginInvoke(new Action(() =>
            {
                if (!IsDisposed && !Disposing)
                    _isLoading = false;
            }));
        }

        // Metodo que se ejecuta antes de cambiar de pestaña en la tab principal
        private void tabConfig_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // Set before the switch, so channel-combo events raised while the new tab is shown do
            // not trigger extra rebinds.
            _isLoading = true; // Activamos la ventana de tiempo para ignorar eventos
                               // No borramos los bindings acá: cambia la pestaña, no la conf.
                               // Los bindings se reescriben en tabConfig_SelectedIndexChanged.
        }

        // Metodo que se ejecuta al cambiar el checkBox Live Update
        private void cbLiveUpdate_CheckedChanged(object sender, EventArgs e)
        {
            // The buttons and live groups are updated first, and then the view model is told
            // whether to poll.
            UpdateUiForConnectionStatus();
            _viewModel.SetLiveUpdateStatus(cbLiveUpdate.Checked);
        }

        // Métodos que permiten actuallizar las vistas cuando cambia el combo de selección de Canal de RPM
        private void cbEngineSelectedChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While loading, the Bind* methods have already bound the selected channel, so a
            // rebind here would repeat that work.
            if (_isLoading) return; // Ignoramos eventos si estamos cargando la UI

            BindEngineControlsToChannel(cbRPMSelectedChannel.SelectedIndex);
            UpdateLiveParameterList();
        }

        private void cbEngineSPSelectedChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isLoading) return; // Ignoramos eventos si estamos cargando la UI

            // The channel comes from the channel combo and the set point from cbRPMSelectedSP, so
            // both selections together form the keys.
            BindEngineSPControlsToChannel(cbRPMSelectedChannel.SelectedIndex, cbRPMSelectedSP.SelectedIndex);
            UpdateLiveParameterList();
        }

        private void cbAnaSelectedChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isLoading) return;
            BindAnalogControlsToChannel(cbAnaSelectedChannel.SelectedIndex);
            UpdateLiveParameterList();
        }

        private void cbDigSelectedChannel_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isLoading) return;
            // After a digital channel change, polling moves to "Digital" plus the new index.
            BindDigitalControlsToChannel(cbDigitalSelectedChannel.SelectedIndex);
            UpdateLiveParameterList();
        }
    }
}

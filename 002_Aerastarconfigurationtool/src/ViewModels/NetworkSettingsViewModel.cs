/*
 * View model for the controller's network settings. It keeps two address sets: a live set (ipvm,
 * mvm, gwvm) filled from the current-address handlers, and a default set (dipvm, dmvm, dgwvm)
 * filled from the DefIp handlers. NIp, NGateway and NMask show the live set when DHCP is on and
 * the default set when it is off. GetRtdbData writes back only the default set, the DHCP flag and
 * the MAC address. OnApply sends just the DHCP flag through the ApplyDhcp event, after the user
 * confirms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows;
using Unity;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Properties;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Core.Containers;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class NetworkSettingsViewModel : ViewModelLocal, IRtdbDependent, IRtdbUpdates
    {
        private readonly ISystemSettings systemSettings;

        private IpAddressViewModel gwvm;
        private IpAddressViewModel ipvm;
        private readonly MacAddressViewModel macvm;
        private IpAddressViewModel mvm;

        private IpAddressViewModel dgwvm;
        private IpAddressViewModel dipvm;
        private IpAddressViewModel dmvm;
        private bool isDhcp;
        private bool bReset;

        /// <summary>
        /// Returned by GetDependending. It holds only the default-address, DHCP and MAC parameters;
        /// the live address values wired in SetDepending are not in this list.
        /// </summary>
        private readonly IEnumerable<ParameterNames> depends = new[] {
            ParameterNames.DefIpAddr,
            ParameterNames.DefIpGateway,
            ParameterNames.DefIpMask,
            ParameterNames.DhcpEnable,
            ParameterNames.MacAddrBh,
            ParameterNames.MacAddrBl
        };

        public NetworkSettingsViewModel()
        {
            isDhcp = false;

            mvm = new IpAddressViewModel();
            ipvm = new IpAddressViewModel();
            gwvm = new IpAddressViewModel();
            macvm = new MacAddressViewModel();

            dmvm = new IpAddressViewModel();
            dipvm = new IpAddressViewModel();
            dgwvm = new IpAddressViewModel();

            // Resolved from the shared container when the view model is built, so ISystemSettings
            // must be registered before construction.
            systemSettings = InstanceManager.Container.Resolve<ISystemSettings>();
        }

        public void OnApply()
        {
            // Cancel inverts isDhcp, which undoes a DHCP toggle made just before this call.
            // Callers therefore flip IsDhcp first and then call OnApply.
            if (CustomMessageBox.Show(
                Resources.Settings_Network_Message_DynamicDhcpCaption, string.Empty,
                MessageBoxButton.OKCancel,  MessageBoxImage.Information) == MessageBoxResult.OK)
            {
                // Only DhcpEnable is sent, as 1 for on and 0 for off.
                var param = new[]
                                {
                                    new ParameterRawData(ParameterNames.DhcpEnable,RtdbDataConverter.ToRaw((uint) (isDhcp ? 1 : 0)))
                                };
                OnApplyDhcp(param);
            }
            else
            {
                // Setting the property rather than the field also refreshes NIp, NGateway and
                // NMask.
                IsDhcp = !isDhcp;
            }

        }


        public bool IsDhcp 
        { 
            get
            {
                return isDhcp;
            }
            // NIp, NGateway and NMask are raised too, because their getters switch between the
            // live and the default set depending on isDhcp.
            set
            {
                isDhcp = value;
                RaisePropertyChanged("IsDhcp");
                RaisePropertyChanged("NIp");
                RaisePropertyChanged("NGateway");
                RaisePropertyChanged("NMask");
            }
        }

        public IpAddressViewModel NIp
        {
            get
            {
                if (isDhcp)
                {
                    return ipvm;
                }

                return dipvm;
            }
            // The setter always replaces the default-set field. With DHCP on, the getter still
            // returns the live set, so the assigned value is not shown until DHCP is turned off.
            set
            {
                dipvm = value;
                RaisePropertyChanged("NIp");
            }
        }

        public IpAddressViewModel NGateway
        {
            get
            {
                if (isDhcp)
                {
                    return gwvm;
                }

                return dgwvm;
            }
            set
            {
                dgwvm = value;
                RaisePropertyChanged("NGateway");
            }
        }

        public IpAddressViewModel NMask
        {
            get
            {
                if (isDhcp)
                {
                    return mvm;
                }

                return dmvm;
            }
            set
            {
                dmvm = value;
                RaisePropertyChanged("NMask");
            }
        }

        public MacAddressViewModel NMac
        {
            get
            {
                return macvm;
            }
        }
        
        #region Implementation of IRtdbDependent

        public void SetDepending(DataManager dataManager)
        {
            AttachHandlers(
                dataManager.IpAddr,
                dataManager.Mask,
                dataManager.Gateway,
                dataManager.Dhcp,
                dataManager.MacAddress,
                dataManager.DefIpAddr,
                dataManager.DefMask,
                dataManager.DefGateway);
        }

        public IEnumerable<ParameterNames> GetDependending()
        {
            return depends;
        }

        #endregion

        #region Implementation of IRtdbUpdates

        public IEnumerable<ParameterRawData> GetRtdbData()
        {
            // The MAC value is split into two parts: First goes to MacAddrBh and Second to
            // MacAddrBl.
            var macaddress = macvm.GetValue();
            bReset = false;
            return new[] {
                new ParameterRawData(ParameterNames.DefIpAddr, RtdbDataConverter.ToRaw(dipvm.GetValue())),
                new ParameterRawData(ParameterNames.DefIpGateway, RtdbDataConverter.ToRaw(dgwvm.GetValue())),
                new ParameterRawData(ParameterNames.DefIpMask, RtdbDataConverter.ToRaw(dmvm.GetValue())),
                new ParameterRawData(ParameterNames.DhcpEnable, RtdbDataConverter.ToRaw((uint) (isDhcp ? 1 : 0))),
                new ParameterRawData(ParameterNames.MacAddrBh, RtdbDataConverter.ToRaw(macaddress.First)),
                new ParameterRawData(ParameterNames.MacAddrBl, RtdbDataConverter.ToRaw(macaddress.Second))
            };
        }

        private void AttachHandlers(
            UIntRtdbDataHandler ipaddr,
            UIntRtdbDataHandler mask,
            UIntRtdbDataHandler gateway,
            UIntRtdbDataHandler dhcp,
            MacAddressRtdbDataHandler macAddress,
            UIntRtdbDataHandler defipaddr,
            UIntRtdbDataHandler defmask,
            UIntRtdbDataHandler defgateway)
        {
            // Each call adds new lambdas, so calling SetDepending twice on the same handlers
            // updates the view models twice per change.
            ipaddr.Changed += () => ipvm.SetValue(ipaddr.Value);
            mask.Changed += () => mvm.SetValue(mask.Value);
            gateway.Changed += () => gwvm.SetValue(gateway.Value);
            // Any nonzero DHCP value counts as enabled.
            dhcp.Changed += () => IsDhcp = (dhcp.Value != 0);
            macAddress.Changed += () => macvm.SetValue(macAddress.Value);
            
            defipaddr.Changed += () => dipvm.SetValue(defipaddr.Value);
            defmask.Changed += () => dmvm.SetValue(defmask.Value);
            defgateway.Changed += () => dgwvm.SetValue(defgateway.Value);
        }

        #endregion

        public event Action<IEnumerable<ParameterRawData>> ApplyDhcp;
        private void OnApplyDhcp(IEnumerable<ParameterRawData> parameters)
        {
            // Copying the delegate to a local means a handler removed between the null check and
            // the call cannot cause a null invocation.
            var res = ApplyDhcp;
            if (res != null)
            {
                res(parameters);
            }
        }
        public void ResetNetworkSetting(bool EnaDhcp, string CurrentIPAddress, string CurrentIPMask, string CurrentIPGateway)
        {
            // IsDhcp is set first, so the N* properties switch to the live set before it is
            // filled.
            IsDhcp = EnaDhcp;
            ipvm.SetValueLowByteFirst(BitConverter.ToUInt32(System.Net.IPAddress.Parse(CurrentIPAddress).GetAddressBytes(), 0));
            mvm.SetValueLowByteFirst(BitConverter.ToUInt32(System.Net.IPAddress.Parse(CurrentIPMask).GetAddressBytes(), 0));
            gwvm.SetValueLowByteFirst(BitConverter.ToUInt32(System.Net.IPAddress.Parse(CurrentIPGateway).GetAddressBytes(), 0));
            bReset = true;
        }
    }
}

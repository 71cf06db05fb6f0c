/*
 * Holds the music organizer group's device icon, device name and selected-or-configured flag.
 * Whenever any one of them changes, it pushes all three to the main window's UpdateMOGroupInfo.
 */
using System.Windows;

using ManagedInterfaces;
using AudialsGUI;
using BelsaTra.Utils;


    class GroupTabMoDataModel : IGroupTabMoDataModel
    {
        AudialsGUI.MainWnd gui;

        EGroupTabMoDeviceIcon deviceIcon;
        string deviceName;
        bool bExistDeviceSelOrCofigured;

        public GroupTabMoDataModel(AudialsGUI.MainWnd mainWnd)
        {
            gui = mainWnd;
        }

        #region IGroupTabMoDataModel Members

        public virtual EGroupTabMoDeviceIcon DeviceIcon
        {
            // Each setter compares first, so writing the same value twice, for example DeviceName
            // = "X", triggers one window update. The icon is write-only, and until set the name is
            // null and the flag false.
            set { if (deviceIcon != value) { deviceIcon=value; gui.UpdateMOGroupInfo(deviceIcon, deviceName, bExistDeviceSelOrCofigured); } }
        }

        public virtual string DeviceName
        {
            get { return deviceName; }

            set
            {
                if (deviceName != value)
                {
                    deviceName = value;
                    gui.UpdateMOGroupInfo(deviceIcon, deviceName, bExistDeviceSelOrCofigured);
                }
            }
        }

        public virtual bool ExistDeviceSelOrCofigured
        {
            get { return bExistDeviceSelOrCofigured; }
          
            set
            {
                if (bExistDeviceSelOrCofigured != value)
                {
                    bExistDeviceSelOrCofigured = value;
                    gui.UpdateMOGroupInfo(deviceIcon, deviceName, bExistDeviceSelOrCofigured);
                }
            }
        }

        #endregion
    }

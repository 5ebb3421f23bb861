/*
 * Connects to Photon whenever the server-list panel is enabled, then fills the panel with one slot
 * per room. Connect drops any existing connection and reads the LAN or cloud choice, game version,
 * LAN address, port and region from PlayerPrefs. It writes these into PhotonServerSettings and
 * then connects. Photon's OnJoinedLobby and OnReceivedRoomListUpdate callbacks both rebuild the
 * list through ResetFrames. ResetFrames destroys the panel's children and creates one ServerSlot
 * prefab copy per room, giving each its RoomInfo.
 */
using System;
using UnityEngine;

[Serializable]
public class ServerSelectUGUI : Photon.MonoBehaviour
{
    public GameObject ServerSlot;

    public virtual void OnEnable()
    {
        Connect();
    }

    public virtual void Connect()
    {

        // Disconnecting first means each enable starts a fresh connection with the current
        // preferences.
        PhotonNetwork.Disconnect();

        bool LAN = false;

        if ((UnityEngine.PlayerPrefs.GetString("LAN", "Cloud") == "LAN"))
        {
            LAN = true;
        }

        // Photon keeps clients with different version strings apart, so this value decides which
        // players see each other.
        string version = UnityEngine.PlayerPrefs.GetString("Version", "0.5.200");

        string IP = UnityEngine.PlayerPrefs.GetString("LAN IP", "127.0.0.1");
        string portString = UnityEngine.PlayerPrefs.GetString("LAN Port", "5055");
        int port = 5055;
        // A port that cannot be parsed, such as "abc", is logged and falls back to 5055.
        try
        {
            port = int.Parse(portString);
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.Log((("Error on port: error is: " + e) + "."));
            port = 5055;
        }

        if (LAN)
        {


            // Self-hosted mode writes the LAN address and port into the settings, then connects
            // with those settings.
            PhotonNetwork.PhotonServerSettings.HostType = ServerSettings.HostingOption.SelfHosted;
            PhotonNetwork.PhotonServerSettings.ServerAddress = IP;
            PhotonNetwork.PhotonServerSettings.ServerPort = port;

            PhotonNetwork.ConnectUsingSettings(version);
        }
        else
        {
            PhotonNetwork.PhotonServerSettings.HostType = ServerSettings.HostingOption.PhotonCloud;
            PhotonNetwork.PhotonServerSettings.ServerPort = 5055;

            // Any region value not listed below gets the same server as the US case.
            string region = UnityEngine.PlayerPrefs.GetString("Region", "Region: US");
            
            switch (region)
            {
                case "Region: EU":
                    PhotonNetwork.PhotonServerSettings.ServerAddress = "app-eu.exitgamescloud.com";
                    break;
                case "Region: ASIA":
                    PhotonNetwork.PhotonServerSettings.ServerAddress = "app-asia.exitgamescloud.com";
                    break;
                case "Region: JP":
                    PhotonNetwork.PhotonServerSettings.ServerAddress = "app-jp.exitgamescloud.com";
                    break;
                case "Region: AU":
                    PhotonNetwork.PhotonServerSettings.ServerAddress = "app-au.exitgamescloud.com";
                    break;
                case "Region: US":
					PhotonNetwork.PhotonServerSettings.ServerAddress = "app-us.exitgamescloud.com";
					break;
                default:
                    PhotonNetwork.PhotonServerSettings.ServerAddress = "app-us.exitgamescloud.com";
                    break;
            }

            // The cloud connection passes address, port and app ID explicitly instead of calling
            // ConnectUsingSettings.
            PhotonNetwork.ConnectToMaster(PhotonNetwork.PhotonServerSettings.ServerAddress,
                PhotonNetwork.PhotonServerSettings.ServerPort,
                PhotonNetwork.PhotonServerSettings.AppID,
                version);
        }

    }

    public virtual void Disconnect()
    {
        PhotonNetwork.Disconnect();
    }

    public virtual void OnJoinedLobby()
    {
        ResetFrames();
    }

    public virtual void OnReceivedRoomListUpdate()
    {
        ResetFrames();
    }

    public virtual void ResetFrames()
    {
        // Unity's Destroy takes effect after the current frame, so every child can be destroyed
        // while iterating the transform.
        foreach(var item in transform)
        {
            var child = ((Transform)(item));
            UnityEngine.Object.Destroy(child.gameObject);
        }

        RoomInfo[] servers = PhotonNetwork.GetRoomList();

        if (servers.Length > 0)
        {
            for (int i = 0; i < servers.Length; i++)
            {
                GameObject slot = ((GameObject)(UnityEngine.Object.Instantiate(ServerSlot, Vector3.zero, Quaternion.identity)));
                // Passing false keeps the prefab's local layout instead of preserving its world
                // position under the new parent.
                slot.transform.SetParent(transform, false);
                ServerSlotUGUI server = ((ServerSlotUGUI)(slot.GetComponent(typeof(ServerSlotUGUI))));
                // The room is assigned right after Instantiate, before the slot's Start runs and
                // reads Server.
                server.Server = servers[i];
            }
        }
    }

}

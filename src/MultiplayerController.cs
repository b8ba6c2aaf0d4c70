/*
 * Matches two players through Unity's legacy master server and networking. Play asks for hosts of
 * this game type; when the list arrives, the first host is joined, or, if none exist, this
 * instance starts a server and registers it. Each side spawns its own car in a fixed lane,
 * attaches an inactive secondary camera, and sends its name to the other side with the EnemyName
 * RPC. The host's car can move only once an opponent connects. MultiplayerEnd fills the result
 * panel once, with both players' distances.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerController : MonoBehaviour
{
    /// <summary>
    /// Only instances that use the same type string find each other's hosts on the master server.
    /// </summary>
    const string typeName = "CrossyCarGame153";
    public GameObject waitingPanel;
    HostData[] hostList;
    public Controller controller;
    public GameObject panel, mainPanel;
    public Text message, you, enemy, against;
    public Settings settings;
    /// <summary>
    /// Set on the first MultiplayerEnd call, so the result panel is filled only once.
    /// </summary>
    bool alreadyEnded;
    string enemyName;
    Transform player;

    public void Play()
    {
        waitingPanel.SetActive(true);
        MasterServer.RequestHostList(typeName);
    }

    public void ReloadPlay()
    {
        Controller.multiplayerReload=true;
        Application.LoadLevel("Game");
    }

    void OnPlayerDisconnected(NetworkPlayer player)
    {
        print("Player is leaving. Destroying their objects");
        Network.DestroyPlayerObjects(player);
        Network.RemoveRPCs(player);
    }

    public void LeaveMulti()
    {
        Network.Disconnect();
        Application.LoadLevel("Game");
        Player.multiplayer = false;
    }

    void OnServerInitialized()
    {
        // The host takes the +3.55 lane and the client takes -3.55, so the two cars start apart.
        // The name is sent again from OnPlayerConnected once the client arrives.
        SpawnPlayer(3.55f);
        GetComponent<NetworkView>().RPC("EnemyName", RPCMode.Others, Data.s.name);
    }

    public void SpawnPlayer(float x)
    {
        // Removing any existing Player-tagged object keeps a single local car after a respawn.
        if (GameObject.FindGameObjectWithTag("Player")!=null)
        {
            Destroy(GameObject.FindGameObjectWithTag("Player")); 
        }
       
        // Network.Instantiate creates the car on every peer, picking the car prefab by the saved
        // selection index.
        player = Network.Instantiate(controller.cars[Data.s.selected], new Vector3(x, 0, 0), Quaternion.Euler(0, 180, 0), 0) as Transform;
        if (Data.s.sound)
        {
            player.GetComponent<AudioSource>().enabled = true;
        }
        CameraFollow.player = player;
        Transform cameraPosition = Instantiate(controller.sscamera, new Vector3(-7.35f, 15.54f, 18.37f), Quaternion.Euler(27, 144, 0)) as Transform;
        // Parenting the camera to the car makes it move with the car; it starts inactive, and
        // Controller reaches it through sscam.
        cameraPosition.parent = player;
        controller.sscam = cameraPosition.GetComponent<Camera>();
        cameraPosition.gameObject.SetActive(false);


        Player.multiplayer = true;
    }

    void OnMasterServerEvent(MasterServerEvent msEvent)
    {
        // Once hosting or connected, later master server events are ignored, so no second server
        // or connection is made.
        if (Network.isServer || Network.isClient)
            return;

        if (msEvent == MasterServerEvent.HostListReceived)
            hostList = MasterServer.PollHostList();

        if (hostList.Length == 0)
        {
            Debug.Log("Nu am gasit server,Facem server");
            // Allows 2 connections on port 25000, and uses NAT punchthrough when there is no
            // public address.
            Network.InitializeServer(2, 25000, !Network.HavePublicAddress());
            MasterServer.RegisterHost(typeName, "GameName");
        }
        else
        {
            Debug.Log("Am gasit servere, ne conectam la primul");
            Network.Connect(hostList[0]);
        }

    }

    void OnConnectedToServer()
    {
        SpawnPlayer(-3.55f);
        player.GetComponent<Player>().canMove = true;
        player.GetComponent<Player>().lane = -3.55f;
        waitingPanel.SetActive(false);
        GetComponent<NetworkView>().RPC("EnemyName", RPCMode.Others, Data.s.name);
    }

    void OnPlayerConnected()
    {
        waitingPanel.SetActive(false);
        // The host's car stays frozen until an opponent joins; the client's car is freed in
        // OnConnectedToServer.
        player.GetComponent<Player>().canMove = true;
        GetComponent<NetworkView>().RPC("EnemyName", RPCMode.Others, Data.s.name);
    }

    public void MultiplayerEnd(bool won)
    {
        if (alreadyEnded)
            return;
        alreadyEnded = true;
        GetComponent<Controller>().looseCalled = true;
        player.GetComponent<Player>().enabled = false;
        panel.SetActive(true);

        if (won)
        {
            message.text = "Winner!";
            message.color = new Color(0f, 1, 0.1f, 1f);
        }
        else
        {
            message.text = "Loser!";
            message.color = new Color(1f, 0f, 0f, 1f);
        }

        // Distance is the car's z truncated to an int, so a z of 42.8 shows as "42m".
        you.text = Data.s.name + " " + (int)player.transform.position.z + "m";

        // The opponent's car is found by its MultiplayerCar tag.
        enemy.text = enemyName + " " + (int)GameObject.FindGameObjectWithTag("MultiplayerCar").transform.position.z + "m";
    }

    [RPC]
    public void EnemyName(string s)
    {
        enemyName = s;
        against.gameObject.SetActive(true);
        against.text = "Playing against " + enemyName;
    }
}

/*
 * Runs a chat box for a Photon room. On Start it registers itself with the GameManager's
 * UIManager, moves under the Canvas and wires the send button to SendContent. SendContent
 * broadcasts the typed line through the "Chat" RPC to every client, including the sender. Each
 * client's Chat handler formats the line with the sender's name, appends it to messages and
 * rebuilds the label from at most the last eight entries.
 */
using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(PhotonView))]
public class InRoomChat : MonoBehaviourPun
{
    /// <summary>
    /// Must match the name of the [PunRPC] method Chat, because PUN finds the handler by this
    /// string.
    /// </summary>
    public static readonly string ChatRPC = "Chat";

    public InputField inputMessage;
    public GameObject btnSend;
    public GameObject lblRoomMessage;

    public bool IsVisible = true;
    /// <summary>
    /// Keeps the whole history; only the label is limited to the newest eight.
    /// </summary>
    public List<string> messages = new List<string>();
    string inputLine = "";

    public void Start()
    {
        FindObject();
       

        
    }
    public void FindObject()
    {
        // Needs scene objects named exactly "GameManager" and "Canvas"; GameObject.Find returns
        // null for a missing name and the chained call then throws.
        GameObject.Find("GameManager").GetComponent<UIManager>().ChatParent = this.gameObject;
        this.transform.SetParent(GameObject.Find("Canvas").transform);
        this.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-444f, 77f);
        this.transform.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 6f);
       
       
        if (btnSend != null)
        {
            btnSend.GetComponent<Button>().onClick.AddListener(()=> 
            {
                SendContent();
            });
        }
    }

    public void SendContent()
    {
        // Sending is blocked while the chat is hidden or outside a room.
        if (IsVisible == false || PhotonNetwork.InRoom == false)
        {
        }
        else
        {
            this.inputLine = this.inputMessage.text;
            if (!string.IsNullOrEmpty(this.inputLine))
            {
                lblRoomMessage.GetComponent<Text>().text = "";
                // RpcTarget.All makes the sender display its own line through the same Chat
                // handler as everyone else.
                this.photonView.RPC(ChatRPC, RpcTarget.All, this.inputLine);
                this.inputLine = "";
                this.inputMessage.text = "";
                // Puts the focus back in the input so the next message can be typed straight away.
                this.inputMessage.ActivateInputField();
            }
            else
            {

            }
        }
    }

    [PunRPC]
    public void Chat(string newLine, PhotonMessageInfo mi)
    {
        string senderName = "anonymous";
        lblRoomMessage.GetComponent<Text>().text = "";
        if (mi.Sender != null)
        {
            if (!string.IsNullOrEmpty(mi.Sender.NickName))
            {
                senderName = mi.Sender.NickName;
            }
            else
            {
                // Falls back to the UserId when the sender has no nickname.
                senderName = "player " + mi.Sender.UserId;
            }
        }

        messages.Add("<color=#EEAD0E>"+senderName+":</color> "+ newLine);

        List<string> shownMessages = new List<string>(); //临时存储数据
       
       

        if (messages.Count > 8)
        {
           
            

            // Shows only the newest eight: with 10 messages, i runs from 2 to 9.
            for (int i = messages.Count-8; i < messages.Count; i++)
            {
                shownMessages.Add(messages[i]);
            }

     

            for (int i = 0; i < shownMessages.Count ; i++)
            {

                
                lblRoomMessage.GetComponent<Text>().text += shownMessages[i]+"\n";


            }

        }
        else
        {
      
            for (int i = 0; i < messages.Count; i++)
            {


                lblRoomMessage.GetComponent<Text>().text += messages[i]+"\n";


            }


        }

    }
    /// <summary>
    /// Only stores the line; it appears on screen the next time Chat rebuilds the label.
    /// </summary>
    public void AddLine(string newLine)
    {
        this.messages.Add(newLine);

    }
    

}

/*
 * Shows speed and wrong-way text on board1 and a list of recent messages on board2, and rewrites
 * both every frame. AddInfo puts new text at the front, shifts older entries down and drops the
 * last one. While any entry exists, a single RemoveLast is scheduled three seconds ahead and
 * clears the oldest entry, so the messages expire one at a time.
 */
using TMPro;
using UnityEngine;

public class InfoBoard : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI[] board1;
    [SerializeField]
    TextMeshProUGUI[] board2;

    public string speedInfo;
    public string wrongWayInfo;

    string[] informations;
    bool rmLastInvoked;

    void Start()
    {
        // The message list is as long as board2 has slots; board1 needs at least two slots.
        informations = new string[board2.Length];
    }

    void Update()
    {
        // The flag keeps a second RemoveLast from being scheduled while one is already pending.
        if (!rmLastInvoked) {
            for (int i = informations.Length - 1; i >= 0; i--) {
                if (informations[i] != null) {
                    Invoke("RemoveLast", 3f);
                    rmLastInvoked = true;
                    break;
                }
            }
        }

        int index = 0;

        board1[0].text = "";
        board1[1].text = "";

        if (speedInfo != null) {
            board1[index].text = speedInfo;
            index++;
        }

        // If speedInfo is null, the wrong-way text takes the first slot.
        if (wrongWayInfo != null) {
            board1[index].text = wrongWayInfo;
        }
        
        index = 0;

        for (; index < board2.Length; index++) {
            board2[index].text = informations[index] ?? "";
        }
    }

    public void AddInfo(string info) {
        for (int i = informations.Length - 2; i >= 0; i--) {
            informations[i + 1] = informations[i];
        }
        informations[0] = info;
    }

    public void RemoveAll() {
        for (int i = informations.Length - 1; i >= 0; i--) {
            informations[i] = null;
        }
        speedInfo = null;
        wrongWayInfo = null;
    }

    void RemoveLast() {
        for (int i = informations.Length - 1; i >= 0; i--) {
            if (informations[i] != null) {
                informations[i] = null;
                rmLastInvoked = false;
                break;
            }
        }
    }
}

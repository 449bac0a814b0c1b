/*
 * Loads a '|'-separated word list into a static array that a single persisting instance uses to
 * find or mask listed words in text. Awake destroys any earlier instance, so the newest one wins,
 * and Start gives the array to the lobby panel when one exists.
 */
using UnityEngine;
using Photon.Pun.Demo.Asteroids;

public class FilterHelp : MonoBehaviour
{
    private static string[] SentiWords = null;
    public TextAsset minganci;
    public static FilterHelp Instance { get; private set; }
    public LobbyMainPanel lobby;//引用动态词库
    public void Awake()
    {
        if (Instance != null)
        {
            Destroy(Instance.gameObject);
        }

        SentiWords = minganci.text.Split('|');
        Instance = this;
        DontDestroyOnLoad(this);
    }

    void Start()
    {
        
        if(LobbyMainPanel.Instance!=null)
            LobbyMainPanel.Instance.minganci=SentiWords;
    }
    public string ifhasminganci(string inputtext)
    {
        // Returns the first listed word found in the text, skipping empty entries left by doubled
        // or trailing separators, or null when nothing matches.
        foreach (var item in SentiWords)
        {
            if (!string.IsNullOrEmpty(item) && inputtext.Contains(item))
            {
                return item;
            }
        }

        return null;
    }
    //将SentiWords里的内容进行对比
    //由另一个地方传入
    public string Compare(string inputtext)
    {
        print(inputtext);

        if (SentiWords == null) return null;
        foreach (var item in SentiWords)//从sentiwords里遍历，如果包含了敏感词
        {
            if (inputtext.Contains(item))
            {
                if (item.Equals(""))//防止词库里有空
                {

                }
                else
                {
                    print("找到敏感词:" + item);
                    Debug.Log("包含敏感词汇:" + item + ",需要进行替换");
                    int length = item.Length;//计算长度
                    string ReplaceStr = "";
                    // Each character of the match gets one randomly chosen phrase, so a
                    // three-character word becomes three phrases, and all its occurrences are
                    // replaced at once.
                    for (int i = 0; i < length; i++)
                    {
                        string[] MyReplace = new string[] { "(爱你哦)", "(么么哒)", "(嘿嘿嘿)", "(亲一个)", "(不吵了)", "(亲爱的)", "(我错了)" };
                        ReplaceStr += MyReplace[Random.Range(0, MyReplace.Length)];
                    }
                    //处理之后在这里传出去
                    inputtext = inputtext.Replace(item, ReplaceStr);
                }
            }
        }
        return inputtext;
    }
}

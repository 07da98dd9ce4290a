/*
 * Copies GameController.Instance.scores into the sibling Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoresText : MonoBehaviour {
    private Text txt;


    void Awake()
    {
        txt = GetComponent<Text>();
    }

    private void Update()
    {
        
            UpdSc();
        

    }

    public void UpdSc()
    {
        txt.text = GameController.Instance.scores.ToString();
    }
}

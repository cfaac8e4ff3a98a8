using UnityEngine;

public class MgrExp : MgrScene {
    public bool isFree = false;
	// Use this for initialization
	void Start () {
        if (isFree)
        {
            return;
        }
        //解鎖程式需要三秒來讀取填充
        App.MgrTool.YieldMethod (3f, delegate {
			if (!App.MgrUnlock.CheckUnlock (delegate {
				GetComponent<UserInput> ().getHorizontalInput = true;
			})) {
				GetComponent<UserInput> ().getHorizontalInput = false;
			}
		});
    }

    // Update is called once per frame
    void Update () {
		
	}
}

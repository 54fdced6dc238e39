/*
 * Server entry in a list. Setting m_Sname also writes the child Label's text, and releasing a
 * press sends this entry's GameObject to the root's OnServerselect.
 */
using UnityEngine;

public class BattleServerControl : GameMonoBehaviour {
	private string _name;
	public string ip;
	public int count;

	public BattleServerControl () {
		this.ip = "127.0.0.1:9080";
		this.count = 100;
	}

	public string m_Sname {
		get {
			return this._name;
		}
		set {
			base.transform.Find ("Label").GetComponent<UILabel> ().text = value;
			this._name = value;
		}
	}

	public void OnPress (bool isPress)
	{
		if (!isPress) {
			base.transform.root.SendMessage ("OnServerselect", base.gameObject);
		}
	}
}

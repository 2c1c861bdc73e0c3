/*
 * Shows the skill page's detail panel, which starts hidden.
 */
using UnityEngine;

public class StoreSkill : MonoBehaviour {
	public GameObject detailSkillPanel;

	public void ShowDetailSkillPanel() {
		detailSkillPanel.SetActive(true);
	}
}

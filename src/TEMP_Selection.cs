/*
 * Turns previous and next button presses for one clothing category into change events sent to
 * EventSystem.instance. Each handler maps the category to its previous and next values and a
 * label, treats any unlisted category as Body, and then sends only the value for its own
 * direction.
 */
using UnityEngine;

public class TEMP_Selection : MonoBehaviour {

	Changes pre;
	Changes next;
	string label;
	public CategoryClothing category;

	public void OnPreButton() {
		switch (this.category) {
		case CategoryClothing.Body:
			this.pre = Changes.pBody;
			this.next = Changes.nBody;
			this.label = "Body";
			break;
		case CategoryClothing.Head:
			this.pre = Changes.pHead;
			this.next = Changes.nHead;
			this.label = "Head";
			break;
		case CategoryClothing.Legs:
			this.pre = Changes.pLegs;
			this.next = Changes.nLegs;
			this.label = "Legs";
			break;
		case CategoryClothing.Shose:
			this.pre = Changes.pShose;
			this.next = Changes.nShose;
			this.label = "Shose";
			break;
		default:
			this.pre = Changes.pBody;
			this.next = Changes.nBody;
			this.label = "Body";
			break;
		}

		// The fields are recomputed on every press, so a category changed at run time applies from
		// the next click.
		EventSystem.instance.OnClickChange(this.pre);
	}

	public void OnNextButton() {
		switch (this.category) {
		case CategoryClothing.Body:
			this.pre = Changes.pBody;
			this.next = Changes.nBody;
			this.label = "Body";
			break;
		case CategoryClothing.Head:
			this.pre = Changes.pHead;
			this.next = Changes.nHead;
			this.label = "Head";
			break;
		case CategoryClothing.Legs:
			this.pre = Changes.pLegs;
			this.next = Changes.nLegs;
			this.label = "Legs";
			break;
		case CategoryClothing.Shose:
			this.pre = Changes.pShose;
			this.next = Changes.nShose;
			this.label = "Shose";
			break;
		default:
			this.pre = Changes.pBody;
			this.next = Changes.nBody;
			this.label = "Body";
			break;
		}

		EventSystem.instance.OnClickChange(this.next);
	}
}

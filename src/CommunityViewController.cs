using UnityEngine;

public class CommunityViewController : MonoBehaviour {
  public SpriteText communityLabel;

////////////////////////////////////////////////////////////////////////////////
//      Standard Methods

  // Use this for initialization
  public void Start() {
    // A fixed English label, set once when the component starts.
    communityLabel.Text = "community";
  }
}

using UnityEngine;

/// <summary>
/// A set of workout sounds, chosen by its packName as the user's music style.
/// </summary>
public class SoundPack : MonoBehaviour {
  public string packName;
}

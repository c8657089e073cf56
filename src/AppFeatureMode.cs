/// <summary>
/// Which features the application offers: free, lite or the full (paid) version.
/// </summary>
public enum AppFeatureMode {
  free,
  lite,
  full
}

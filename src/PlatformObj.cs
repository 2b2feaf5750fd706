using UnityEngine;

public class PlatformObj : MonoBehaviour
{
  public bool AndroidOpen,IOSOpen;
  // Start is called before the first frame update
  void Start()
  {
    // Active state follows AndroidOpen alone, whatever the running platform.
    this.gameObject.SetActive(AndroidOpen);
  }

  // Update is called once per frame
  void Update()
  {
        
  }
}

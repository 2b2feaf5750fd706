using UnityEngine;

public class PlatformObj : MonoBehaviour
{
  public bool AndroidOpen,IOSOpen;
  // Start is called before the first frame update
  void Start()
  {
#if (UNITY_IPHONE || UNITY_IOS)
    this.gameObject.SetActive(IOSOpen);
#else
    this.gameObject.SetActive(AndroidOpen);
#endif
  }

  // Update is called once per frame
  void Update()
  {
        
  }
}

/*
 * Drives a character who stands still until the current player comes within 2 units and then
 * trails that player. Each frame Update looks up the player through the ScriptManager object's
 * PlayerController and stores the distance in dist. On detection the character's minimap item is
 * destroyed, and in level 5 GameManager.NoOfFollowers is counted up until the third follower
 * enables the destination. A hit from a "Hand" or "Weapon" trigger kills the follower and starts
 * the level-failed coroutine on GameManager.
 */
using UnityEngine;
using UnityEngine.AI;

public class Followers : MonoBehaviour {

    [SerializeField]
    private  bool PlayerDetected = false;
    NavMeshAgent agent;
    private bool IsAlive = true;
    [SerializeField]
    private float dist;
   
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {
        dist = Vector3.Distance(GameObject.Find("ScriptManager").GetComponent<PlayerController>().CurrentPlayer.transform.position, this.transform.position);
        if (PlayerDetected == false && IsAlive == true)
        {
           
            // Pinning the destination to the character's own position keeps the agent in place
            // until it detects the player.
            agent.destination = transform.position;
            if (dist <= 2f && PlayerDetected == false)
            {
                PlayerDetected = true;
                Destroy(this.GetComponent<bl_MiniMapItem>().cacheItem, 0.2f);
                if (GameObject.Find("ScriptManager").GetComponent<GameManager>().CurrentLevel == 5)
                {
                    GameObject.Find("ScriptManager").GetComponent<GameManager>().NoOfFollowers++;
                    // The check uses equality, so Destination is enabled once, when the third
                    // follower joins; later followers do not enable it again.
                    if (GameObject.Find("ScriptManager").GetComponent<GameManager>().NoOfFollowers == 3)
                    {
                        GameObject.Find("ScriptManager").GetComponent<GameManager>().Destination.SetActive(true);
                    }
                }
  
            }
        }

        if (PlayerDetected == true && IsAlive == true)
        {
            
            // The character walks only when 5 or more units away and stops inside that range; for
            // example, at 6.2 units it walks and at 3 units it idles.
            if (dist >= 5f)
            {
                agent.destination = GameObject.Find("ScriptManager").GetComponent<PlayerController>().CurrentPlayer.transform.position;
                GetComponent<Animation>().CrossFade("Walk", .2f);
            }
            else
            {
                agent.destination = transform.position;
                GetComponent<Animation>().CrossFade("Idle", .2f);
            }
        }
        
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Hand" || col.tag == "Weapon")
        {

             OnHurt();
           
        }


    }

    /// <summary>
    /// After IsAlive becomes false, neither Update branch runs, so the agent keeps its last
    /// destination. LevelFailed is started on GameManager, so the scene load after 3 s runs on
    /// GameManager and not on this character.
    /// </summary>
    public void OnHurt()
    {


        IsAlive = false;

        GetComponent<Animation>().CrossFade("Death", .3f);
        StartCoroutine(GameObject.Find("ScriptManager").GetComponent<GameManager>().LevelFailed());


    }
}

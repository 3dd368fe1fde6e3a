/*
 * Pools 30 instances of each of three NPC prefabs and walks them across the scene from four spawn
 * points. Start applies the saved sound settings, fills the pools, scatters 20 NPCs with
 * InitSpawn, then lets the Spawn coroutine add one NPC every spawnDelay seconds while the game is
 * not paused. Each spawned NPC gets a speed drawn from its type's range and a random sick flag.
 * Despawn switches it off again after despawnDelay seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NPCSpawner : MonoBehaviour
{
    public GameObject[] NPCPrefab = new GameObject[3];
    public Transform[] spawnPos;
    public float[] minSpeed = new float[3];
    public float[] maxSpeed = new float[3];
    public float spawnDelay;
    public float despawnDelay;

    public AudioSource source;

    private Queue<GameObject>[] NPCPool = new Queue<GameObject>[3];

    private void Start() {
        // A stored SfxMute of 1 mutes the source; missing keys leave it unmuted at full volume.
        source.mute = PlayerPrefs.GetInt("SfxMute", 0) == 1;
        source.volume = PlayerPrefs.GetFloat("SfxVolume", 1);
        for (int i = 0; i < 3; i++) {
            NPCPool[i] = new Queue<GameObject>();
            for (int j = 0; j < 30; j++) { //Poolsize 
                GameObject obj = Instantiate(NPCPrefab[i]);
                obj.SetActive(false);
                NPCPool[i].Enqueue(obj);
            }
        }

        InitSpawn(20);
        StartCoroutine(Spawn());
    }

    void InitSpawn(int length) {
        for (int i = 0; i < length; i++) {
            // The index picks one of the four spawnPos entries. Even values get the left-facing
            // flags and a negative speed; odd values get Front true and Left false, which is the
            // right-facing pair, and a positive speed.
            int orientation = Random.Range(0, 4);
            int NPCType = Random.Range(0, 3);
            GameObject NPC = NPCPool[NPCType].Dequeue();
            NPC.SetActive(true);
            StartCoroutine(Despawn(NPC));

            Animator animator = NPC.GetComponent<Animator>();
            animator.SetBool("Left", orientation %2 == 0);
            animator.SetBool("Front", orientation %2 != 0);
            animator.applyRootMotion = true;
            // Shifts the NPC up to 100 units toward its direction of travel; orientation 2 with a
            // roll of 40 starts 40 units left of spawnPos[2].
            float offsetX = orientation % 2 == 0 ? -Random.Range(0f, 100f) : Random.Range(0f, 100f);

            NPC.transform.position = new Vector3(spawnPos[orientation].position.x + offsetX, spawnPos[orientation].position.y,
                spawnPos[orientation].position.y / 2);
            
            NPC npc = NPC.GetComponent<NPC>();
            npc.speed = orientation % 2 == 0 ? - Random.Range(minSpeed[NPCType], maxSpeed[NPCType]) :
                    Random.Range(minSpeed[NPCType], maxSpeed[NPCType]);

            npc.sick = Random.Range(0, 3) == 0; //33%
            // Pooled NPCs are silent, so their Step never reaches PlayerMovement.
            npc.silent = true;
            NPCPool[NPCType].Enqueue(NPC);
        }
    }

    IEnumerator Spawn() {
        yield return new WaitForSeconds(spawnDelay * 2f);

        while (true) {
            if (GameManager.pause) {
                yield return null;
                continue;
            }

            int orientation = Random.Range(0, 4);
            int NPCType = Random.Range(0, 3);
            GameObject NPC = NPCPool[NPCType].Dequeue();
            NPC.SetActive(true);
            StartCoroutine(Despawn(NPC));

            Animator animator = NPC.GetComponent<Animator>();
            animator.SetBool("Left", orientation %2 == 0);
            animator.SetBool("Front", orientation %2 != 0);
            animator.applyRootMotion = true;
            // Regular spawns start exactly at the spawn point, unlike the scattered initial batch.
            NPC.transform.position = spawnPos[orientation].position;
            
            NPC npc = NPC.GetComponent<NPC>();
            npc.speed = orientation % 2 == 0 ? - Random.Range(minSpeed[NPCType], maxSpeed[NPCType]) :
                    Random.Range(minSpeed[NPCType], maxSpeed[NPCType]);
            npc.sick = Random.Range(0,3) == 0; //33%
            npc.silent = true;
            NPCPool[NPCType].Enqueue(NPC);
            

            yield return new WaitForSeconds(spawnDelay);
        }
    }

    IEnumerator Despawn(GameObject go) {
        yield return new WaitForSeconds(despawnDelay);
        go.SetActive(false);
    }
    
}

/*
 * Keeps two pooled queues of car prefabs, 15 cars each, and sends the cars horizontally across the
 * scene from two spawn points. Start fills the pools, places 10 cars at once through InitSpawn,
 * then runs the Spawn coroutine, which adds one car every spawnDelay seconds unless
 * GameManager.pause is set. Every spawned car also gets a Despawn coroutine that deactivates it
 * after despawnDelay seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarSpawner : MonoBehaviour
{
    public GameObject[] CarPrefab = new GameObject[2];
    public Transform[] spawnPos;
    public float minSpeed;
    public float maxSpeed;
    public float spawnDelay;
    public float despawnDelay;

    private Queue<GameObject>[] carPool = new Queue<GameObject>[2];

    void Start() {
        for (int i = 0; i < 2; i++) {
            carPool[i] = new Queue<GameObject>();
            for (int j = 0; j < 15; j++) { //Poolsize 
                GameObject obj = Instantiate(CarPrefab[i]);
                obj.SetActive(false);
                carPool[i].Enqueue(obj);
            }
        }

        InitSpawn(10);
        StartCoroutine(Spawn());
    }

    void InitSpawn(int length) {
        for (int i = 0; i < length; i++) {
            // Orientation 0 flips the sprite and gives a negative (leftward) velocity from
            // spawnPos[0]; orientation 1 moves right from spawnPos[1].
            int orientation = Random.Range(0, 2);
            int CarType = Random.Range(0, 2);
            GameObject car = carPool[CarType].Dequeue();
            car.SetActive(true);
            StartCoroutine(Despawn(car));

            car.GetComponent<SpriteRenderer>().flipX = orientation % 2 == 0;

            // Spaces the initial cars 10 units apart by index, so i = 3 with orientation 0 starts
            // 30 units left of its spawn point.
            float offsetX = orientation % 2 == 0 ? -i*10 : +i*10;

            // Z is half of Y, so depth follows vertical position.
            car.transform.position = new Vector3(spawnPos[orientation].position.x + offsetX, spawnPos[orientation].position.y,
                spawnPos[orientation].position.y / 2);
            car.GetComponent<Rigidbody2D>().velocity = new Vector2(
                    orientation % 2 == 0 ? - Random.Range(minSpeed, maxSpeed) : Random.Range(minSpeed, maxSpeed), 0);
                    
            // The car goes straight back to the end of its queue while still active, so it is
            // handed out again after the other 14 of its type.
            carPool[CarType].Enqueue(car);
        }
    }

    IEnumerator Spawn() {
        // Waits twice the normal delay before the first regular spawn.
        yield return new WaitForSeconds(spawnDelay * 2f);

        while (true) {
            if (GameManager.pause) {
                yield return null;
                continue;
            }

            int orientation = Random.Range(0, 2);
            int CarType = Random.Range(0, 2);
            GameObject car = carPool[CarType].Dequeue();
            car.SetActive(true);
            StartCoroutine(Despawn(car));

            car.GetComponent<SpriteRenderer>().flipX = orientation % 2 == 0;

            float offsetX = Random.Range(-1.3f, 1.3f);
            car.transform.position = new Vector3(spawnPos[orientation].position.x + offsetX, spawnPos[orientation].position.y,
                spawnPos[orientation].position.y / 2);
            car.GetComponent<Rigidbody2D>().velocity = new Vector2(
                    orientation % 2 == 0 ? - Random.Range(minSpeed, maxSpeed) : Random.Range(minSpeed, maxSpeed), 0);
                
            carPool[CarType].Enqueue(car);

            yield return new WaitForSeconds(spawnDelay);
        }
    }

    IEnumerator Despawn(GameObject go) {
        yield return new WaitForSeconds(despawnDelay);
        go.SetActive(false);
    }
}

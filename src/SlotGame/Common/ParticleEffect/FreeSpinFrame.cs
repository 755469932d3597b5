/*
 * Emits particles from random points on the border of this rect, each moving outward from its
 * edge. Start sizes the border from the rect and the SlotMachine object's x scale and centres it
 * on the origin. Update then emits about half the particle cap every second, carrying fractional
 * counts between frames.
 */
using System;
using DG.Tweening;
using UnityEngine;


[RequireComponent(typeof(ParticleSystem))]
public class FreeSpinFrame : MonoBehaviour
{

    ParticleSystem _particleSystem;
    RectTransform rect;
    float randomLength;
    Vector3 type;
    float wf;
    float hf;
    int preSecond=100;
    float toEmit;
    void Start()
    {

        _particleSystem = GetComponent<ParticleSystem>();
        // The emission rate is half of maxParticles per second; a cap of 200 gives 100.
        preSecond =(int)(_particleSystem.main.maxParticles*0.5f);

        rect = GetComponent<RectTransform>();
		// Start fails if no object named SlotMachine exists.
		float scale = GameObject.Find ("SlotMachine").transform.localScale.x;
        //可能有比较大的精度问题 
		wf = rect.rect.width *(0.0092f) * scale;
        
        hf = rect.rect.height *(0.0092f) * scale;
        // Subtracting half the size centres the border on the system's origin.
        offset.x = wf / 2;
        offset.y = hf / 2;
        
        // The perimeter is sampled so that points spread evenly by length; type holds the
        // cumulative end of the bottom, right and top edges.
        randomLength = wf + wf + hf + hf;
        //两个x两个y
        type = new Vector3(wf, wf + hf, wf + hf + wf);
    }
    Vector3 offset=new Vector3();

    public float VelocityBetween(float v1,float v2)
    {
        return UnityEngine.Random.Range(v1, v2);
    }
    public ParticleSystem.EmitParams CreateRandom()
    {
        float[] speedsRange = new float[] { 0.2f, 0.5f };
        float[] velocityRange = new float[] { -0.3f, 0.3f};
        float speed = UnityEngine.Random.Range(speedsRange[0], speedsRange[1]);
        ParticleSystem.EmitParams ep = new ParticleSystem.EmitParams();
        float randomValue = UnityEngine.Random.Range(0, randomLength);

        // For example, with wf 2 and hf 1 the perimeter is 6 and the thresholds are 2, 3 and 5. A
        // value of 4 falls on the top edge, which moves up at speed with a random sideways drift.
        if (randomValue < type.x)
        {
            float x = UnityEngine.Random.Range(0, wf);
            ep.position = new Vector3(x , 0) - offset;
            ep.velocity = new Vector3(VelocityBetween(velocityRange[0], velocityRange[1]), -speed, 0);
        }
        else if (randomValue < type.y)
        {
            float y = UnityEngine.Random.Range(0, hf);
            ep.position = new Vector3(wf, y ) - offset;
            ep.velocity = new Vector3(speed, VelocityBetween(velocityRange[0], velocityRange[1]), 0);
        }
        else if (randomValue < type.z)
        {
            float x = UnityEngine.Random.Range(0, wf);
            ep.position = new Vector3(x , hf) - offset;
            ep.velocity = new Vector3(VelocityBetween(velocityRange[0], velocityRange[1]), speed, 0);
        }
        else
        {
            float y = UnityEngine.Random.Range(0, hf);
            ep.position = new Vector3(0 , y ) - offset;
            ep.velocity = new Vector3(-speed, VelocityBetween(velocityRange[0], velocityRange[1]), 0);
        }
        return ep;
    }


    void Update()
    {

        // Fractional counts carry over; for example, with a rate of 50 at 0.016 seconds per frame,
        // the first frame builds 0.8 and emits nothing, and the second reaches 1.6, emits one and
        // keeps 0.6.
        toEmit += preSecond* Time.deltaTime;
        for (int i = (int)toEmit; i >0; i--)
        {
            _particleSystem.Emit(CreateRandom(), 1);
        }
        toEmit -= (int)toEmit;

    }

   
}

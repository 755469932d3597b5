/*
 * Emits a batch of particles and spreads them evenly around the outline of a rectangle, scaling
 * rect units to world units by 0.01. EmitParticles emits, reads the live particles back, moves
 * them, then writes them back, in that order.
 */
using UnityEngine;

public class DisplayParticles 
{
	public DisplayParticles ()
	{
	}

    public void EmitParticles(ParticleSystem ps, int count, Rect rt)
    {
        ps.Emit(count);
        var particles = new ParticleSystem.Particle[count];
        ps.GetParticles(particles);
        DisplayOutlineRect(rt, particles, count);
        ps.SetParticles(particles, count);
    }

    public void DisplayOutlineRect(Rect rect, ParticleSystem.Particle[] particles,int count)
    {

        // Step between neighbouring particles along the perimeter. For example, a 100x50 rect with
        // 30 particles gives 300 / 30 * 0.01 = 0.1. The four branches below walk the bottom edge,
        // then up the right edge, back along the top, and down the left edge.
        float dis = (rect.width + rect.height) * 2 / count * 0.01f;

        float x = rect.x * .01f;
        float w = rect.width * .01f;
        float h = rect.height * .01f;

        for (int i = 0; i < count; i++)
        {
            float index = i * dis;
            if (index < w)
            {
                particles[i].position = new Vector3(x + index, 0);
            }
            else if (index < w + h)
            {
                particles[i].position = new Vector3(x + w, index - w);
            }
            else if (index < w + w + h)
            {
                particles[i].position = new Vector3(x + w - (index - w - h), h);
            }
            else if (index < w + w + h + h)
            {
                particles[i].position = new Vector3(x, h - (index - w - h - w));
            }
        }
    }
}

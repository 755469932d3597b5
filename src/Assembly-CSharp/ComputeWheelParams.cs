/// <summary>
/// The turn of a wheel: it speeds up evenly, keeps its speed, then slows down evenly to a stop, over the given angles.
/// </summary>
public class ComputeWheelParams {

	public float baseD;
	public float totalT;

	float speedupT;
	float speedupD;
	float constantT;
	float constantD;
	float slowdownT;
	float speed;

	public static ComputeWheelParams GetParams2(float speedupT, float speedupD, float constantD, float slowdownD){
		ComputeWheelParams p = new ComputeWheelParams();
		p.speedupT = speedupT;
		p.speedupD = speedupD;
		p.constantD = constantD;
		p.speed = 2 * speedupD / speedupT;
		p.constantT = constantD / p.speed;
		p.slowdownT = 2 * slowdownD / p.speed;
		p.totalT = speedupT + p.constantT + p.slowdownT;
		return p;
	}

	// The angle turned after t seconds.
	public float ComputeRotate(float t){
		if(t <= speedupT){
			return speed / speedupT * t * t / 2;
		}
		t -= speedupT;
		if(t <= constantT){
			return speedupD + speed * t;
		}
		t -= constantT;
		if(t > slowdownT){
			t = slowdownT;
		}
		return speedupD + constantD + speed * t - speed / slowdownT * t * t / 2;
	}
}

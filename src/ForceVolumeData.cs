using UnityEngine;

/*
 * DataObject. Holds the data of a force volume.
 */
public class ForceVolumeData
{
	/*
	 * Constructor. Set passed properties to passed values.
	 * 
	 * NOTE*
	 *   Pass 3 false elements in for axes if you want the force volume
	 *   to have NO effect.
	 * 
	 * @param	int id;					The unique force volume's ID.
	 * @param	ForceType type			The type of the force.
	 * @param	Vector3 vector			The force vector.
	 * @param	bool[3] axes;			The axes to affect with this force.
	 * @return	ForceVolumeData
	 */
	public ForceVolumeData()
	{
		ForceType = ForceType.VELOCITY;
		ForceVector = Vector3.zero;
		AxesToAffect = new bool[3];
	}
	public ForceVolumeData(int ID, ForceType type, Vector3 vector, bool[] axes)
	{
		Id = ID;
		ForceType = type;
		ForceVector = vector;
		AxesToAffect = axes;
	}
	
	public ForceVolumeData(int ID, ForceType type, Vector3 vector, bool[] axes,
		bool capPos, Vector3 capMax, Vector3 capMin)
	{
		Id = ID;
		ForceType = type;
		ForceVector = vector;
		AxesToAffect = axes;
		CapPosition = capPos;
		CapPositionMax = capMax;
		CapPositionMin = capMin;
	}
	
	/* Getters / Setters */
	public ForceType ForceType {get; private set;}
	public Vector3 ForceVector {get; private set;}
	public bool[] AxesToAffect {get; private set;}
	public bool CapPosition { get; private set; }
	public Vector3 CapPositionMax { get; private set; }
	public Vector3 CapPositionMin { get; private set; }
	public int Id {get; private set;}
	
	public override string ToString()
	{
		return
			"{ Id: " + Id +
			", ForceType: " + ForceType +
			", ForceVector: " + ForceVector +
			", AxesToAffect: [" +
			AxesToAffect[0] + ", " +
			AxesToAffect[1] + ", " +
			AxesToAffect[2] +
			"], CapPosition: " + CapPosition +
			", CapPositionMax: " + CapPositionMax +
			", CapPositionMin: " + CapPositionMin;
	}
}

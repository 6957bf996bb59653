using UnityEngine;

//
// This is a simple class for creating points around a character
// that other characters can position themselves around to attack from
//
public class SurroundPoint
{
	/// <summary>
	/// Offset direction from the surrounded character; MeleeFightState scales it by the desired
	/// distance to get the standing point.
	/// </summary>
	private Vector3 m_direction;
	private Character m_reservedForCharacter = null;
	
	public SurroundPoint( Vector3 direction, Character reservedForCharacter )
	{
		m_direction = direction;
		m_reservedForCharacter = reservedForCharacter;
	}
	
	public Vector3 Direction
	{
		get { return m_direction;  }
		set { m_direction = value; }
	}
	
	public Character ReservedForCharacter
	{
		get { return m_reservedForCharacter;  }
		set { m_reservedForCharacter = value; }
	}
}

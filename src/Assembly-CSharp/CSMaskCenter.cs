/*
 * Serializable setting that picks a Simple or Sliced shape, Sliced by default.
 */
using System;

[Serializable]
public class CSMaskCenter
{
	public enum Shape
	{
		Simple,
		Sliced
	}

	public Shape m_Shape = Shape.Sliced;
}

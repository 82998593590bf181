/*
 * A plain record of a named function with its parameters, a priority and a deleteLater flag.
 */
using System;
using System.Collections.Generic;

namespace GamePlay
{
	public class UnitFunc
	{
		public string func;
		public List<Object> parameters;
		public int priority;
		public bool deleteLater;
	}
}

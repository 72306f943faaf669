/*
 * Wraps a list of ClouldTask entries; the list stays null until it is assigned.
 */
using System.Collections.Generic;

namespace BRIVANIA.Entity
{
	public class ListTaskResult
	{
        public List<ClouldTask> tasks { get; set; }

	}
}

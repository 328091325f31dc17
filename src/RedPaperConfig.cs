/*
 * An empty class whose only member is a parameterless constructor, so it holds no data.
 */
using UnityEngine;

public class RedPaperConfig
{

	public RedPaperConfig () {}
}

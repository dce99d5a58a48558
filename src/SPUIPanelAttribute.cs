/*
 * Class-only attribute tagging a panel class with its PanelType and UILayer.
 */
using System;

[AttributeUsage(AttributeTargets.Class)]
public class SPUIPanelAttribute : Attribute
{
	public PanelType Type;
	public UILayer Layer;

	public SPUIPanelAttribute(PanelType type, UILayer layer)
	{
		Type = type;
		Layer = layer;
	}
}

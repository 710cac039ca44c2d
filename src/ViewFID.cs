/*
 * Wraps an XML node for display in a list, labelling it by its Input/FID text or its Name text as
 * chosen at construction; a missing child element makes the constructor throw.
 */
using System.Xml;


namespace WS2Client
{
	class ViewFID
	{

		private XmlNode mNode;
		private bool mViewFID;
		private string desc;

		public ViewFID (XmlNode node, bool viewFID)
		{

			mViewFID = viewFID;
			mNode = node;
			if (mViewFID )
			{
				desc = mNode.SelectSingleNode("Input/FID").InnerText;
			}
			else
			{
				desc = mNode.SelectSingleNode("Name").InnerText;
			}
		}

		override public string ToString()
		{
			return desc;
		}

		public XmlNode GetNode()
		{
			return mNode;
		}

	}
}

/*
 * Holds a name and an object value, both set once in the constructor and exposed read-only.
 */
namespace WS2Client.Cytavio
{
	class WSTypeParameter
	{
		private string m_Name;
		private object m_Value;
		
		public WSTypeParameter(string a_Name, object a_Value)
		{
			m_Name = a_Name;
			m_Value = a_Value;
		}
		
		public string Name
		{
			get { return m_Name; }
		}
		
		public object Value
		{
			get { return m_Value; }
		}
		
	}
}

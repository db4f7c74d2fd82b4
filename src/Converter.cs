/*
 * Copies every attribute of an XML node into a Hashtable, keyed by attribute name, with the string
 * value. XML attribute names are unique within a node, so Add never meets a duplicate key.
 */
using System;
using System.Collections;
using System.Xml;

public class Converter{
	static public Hashtable HashtableFromXmlAttributedNode(XmlNode node){
		Hashtable result = new Hashtable();
		int itemCount = node.Attributes.Count;
		
		for (int i = 0; i < itemCount; i++) {			
			result.Add(node.Attributes.Item(i).Name, node.Attributes.Item(i).Value);
		}
		return result;
	}
}

using UnityEngine;
using System.Security;
using System.Security.Policy;
using System.Xml.Schema;
using System;
using System.Collections;
using System.Collections.Generic;


public class XMLNode : Hashtable
{
	//////////////////////////////////////////////////////////////
	//	해쉬테이블 확장 클래스
	//////////////////////////////////////////////////////////////
	public XMLNode()
	{
		
	}

	//리스트 가져오기
	public XMLNodeList GetNodeList(string path)
	{
		return GetObject(path) as XMLNodeList;
	}
	
	//노드 가져오기
    public XMLNode GetNode(string path)
	{
		return GetObject(path) as XMLNode;
	}

	//오브젝트값 가져오기
	public string GetValue(string path)
	{
        return GetObject(path) as string;
    }
	
	//경로에 접근할수 없는 구조일 경우 예외를 발생시키지 않고 null을 리턴함
	private object GetObject(string path)
	{
		// The path is split on '>'. A segment that follows a list key is read as an integer index
		// into that list.
		string[] keys = path.Split('>');
		XMLNode node = this;
		XMLNodeList list = null;
		bool isArrayed = false;

        object result = null;

		//　계층에 맞게 접근하고 계층의 끝에 다달았을때 해당하는 값을 리턴
		for(int i=0;i<keys.Length;++i)
		{
			if(isArrayed){//앞전의 객체가 배열이었음
				// After a list key, the next segment must parse as an integer within the list's
				// range. The element found there becomes the node for the next segment.
				node	= (XMLNode)list[int.Parse(keys[i])];
				result	= node as object;
				isArrayed = false;
			}else{	//일반 객체
				result = node[keys[i]];
				if(result is ArrayList){//배열
					// Lists stored in the tree are cast to XMLNodeList.
					list = (XMLNodeList)(result as ArrayList);
					isArrayed = true;
				}else{//아이템
					// Any value that is not a list is returned at once, and later segments are not
					// followed. This includes a nested node, a string, or null for a missing key.
					return result;
				}
			}
		}

		//계층 접근과 동시에 리턴
		if(isArrayed){//마지막 객체가 배열
			// A path that ends on a list key yields the list itself.
			return list;
		}
		return node;
	}
}

public class XMLNodeList : ArrayList
{
	public XMLNodeList()
	{
		
	}
	
	//스텍으로서의 구조 제공
	public XMLNode Pop()
	{
		XMLNode item = null;
		// Takes the last item, so the list must not be empty.
		item = (XMLNode)this[this.Count-1];
		this.Remove(item);

		return item;
	}
	
	//스텍으로서의 구조 제공
	public int Push(XMLNode item)
	{
		Add(item);
		// Returns the count after adding.
		return Count;
	}
}

/*
 * Immutable record of one friend's name parts and two identifiers, all set once by the
 * constructor; FriendsPicker displays the names and somesortofid, and returns FullName and ID when
 * a friend is picked.
 */
using UnityEngine;
using Bridaro.Communications.Http;


public class Friend
{
	public Friend(string fullname, string firstname, string lastname, string id, string someid)
	{
		FullName = fullname; FirstName = firstname; LastName = lastname; ID = id; somesortofid = someid;
	}
	
	public string FullName { get; private set; }
	public string somesortofid { get; private set; }
	public string FirstName { get; private set; }
	public string LastName { get; private set; }
	public string ID { get; private set; }
	
	
	public override string ToString()
	{
		return string.Format("[Friend: FullName={0}, somesortofid={1}, FirstName={2}, LastName={3}, ID={4}]", FullName, somesortofid, FirstName, LastName, ID);
	}
}

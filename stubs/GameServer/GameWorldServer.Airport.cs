// Stand-in for the game server's airport: the helicopter's remould with its material, from the account's state and the ArmedHelicopterConfig rows.
using System.Linq;

namespace GameServer
{
	public sealed partial class GameWorldServer
	{
		/// <summary>The remould material and how many a remould takes (the client's DataDefine.PlanRemouldMaterial and PlanRemouldCount).</summary>
		public const int RemouldMaterial = 1401;
		public const int RemouldCount = 1;

		private void RegisterAirport()
		{
			Register(MsgIds.UpgradePlane, OnUpgradePlane);
		}

		/// <summary>
		/// C2GS_UPGRADE_PLANE (113): i32 plane id → GS2C_UPGRADE_PLANE_RES (u16 result, 0 done): the
		/// material is used and the plane's level rises, while a higher ArmedHelicopterConfig level
		/// exists. Otherwise result 1.
		/// </summary>
		private void OnUpgradePlane(Session session, WireReader request)
		{
			Account account = LoggedIn(session, request);
			if (account == null) return;
			int id = request.I32();
			int top = ConfigTables.Rows("ArmedHelicopterConfig").Select(r => ConfigTables.Int(r, "ID")).DefaultIfEmpty(0).Max();
			ushort result = 1;
			lock (account)
			{
				PlaneState plane = account.State.Planes.FirstOrDefault(p => p.Id == id);
				if (plane != null && plane.Level < top && AccountItems.Count(account.State.Items, RemouldMaterial) >= RemouldCount)
				{
					AccountItems.Take(account.State.Items, RemouldMaterial, RemouldCount);
					plane.Level++;
					result = 0;
				}
			}
			session.Send(new WireWriter(MsgIds.UpgradePlaneRes).U16(result));
		}
	}
}

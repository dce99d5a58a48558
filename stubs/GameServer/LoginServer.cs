// Stand-in for the game's login server: answers the server-list request with the game server (entry 0) and the chat server (entry 1).
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>Plain frames. The client closes the connection once it has the list.</summary>
	public sealed class LoginServer : TcpService
	{
		private readonly TcpService game;
		private readonly TcpService chat;

		public LoginServer(int port, TcpService game, TcpService chat) : base("login", port)
		{
			this.game = game;
			this.chat = chat;
			Register(MsgIds.ServerListReq, OnServerList);
		}

		/// <summary>C2LS_SERVER_LIST_REQ (1): u16 platform, u16 server id, char[64] platform id → LS2C_SERVER_LIST_RES.</summary>
		private void OnServerList(Session session, WireReader request)
		{
			session.Send(GameMessages.ServerList(new List<KeyValuePair<string, int>>
			{
				new KeyValuePair<string, int>(Host, game.Port),
				new KeyValuePair<string, int>(Host, chat.Port),
			}));
		}
	}
}

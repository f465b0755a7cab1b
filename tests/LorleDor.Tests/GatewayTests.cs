/*
 * Checks password change and server handling against the local gateway server, StandIn.Server. A
 * short new password is refused before anything is posted, and a wrong current password is refused
 * by the gateway. A dead server is skipped and marked. When no server answers, or none is listed,
 * each case ends as a distinct logged error.
 */
using System;
using LorleDor.Gateway;
using LorleDor.Messaging;
using Xunit;

namespace LorleDor.Tests
{
    public class GatewayTests
    {
        [Fact]
        public void ChangePasswordStoresTheNewPasswordAndRefusesAShortOne()
        {
            StandIn.Reset();
            Account account = StandIn.NewAccount();

            Assert.True(account.ChangePassword("newpass1"));
            Assert.Equal("newpass1", account.Password);
            Assert.Equal("newpass1", StandIn.Server[account.User].Password);

            int requests = StandIn.Server.Requests;
            Assert.False(account.ChangePassword("short"));
            Assert.True(StandIn.Logged("NoNewPasswordException"));
            // An unchanged request count shows the short password was rejected on the client side
            // without a post.
            Assert.Equal(requests, StandIn.Server.Requests);
            Assert.Equal("newpass1", account.Password);
        }

        [Fact]
        public void WrongPasswordIsRefusedByTheGateway()
        {
            StandIn.Reset();
            Account account = StandIn.NewAccount();
            account.Password = "wrong12";

            Assert.False(account.ChangePassword("newpass1"));
            Assert.True(StandIn.Logged("InvalidUserPassException"));
        }

        [Fact]
        public void PostFailsOverToTheNextServer()
        {
            ServerSettings settings = StandIn.Reset();
            settings.Proxy.UseProxy = false;
            // Proxy use is off, so the library connects to each listed address itself, and the
            // first one is a port nothing listens on.
            Server dead = new Server("127.0.0.1:" + StandIn.DeadPort(), 10, false, false);
            settings.Servers = new Servers { dead, new Server("127.0.0.1:" + StandIn.Server.Port, 10, false, false, true) };
            Account account = StandIn.NewAccount();

            Assert.True(account.ChangePassword("newpass1"));
            // One failed connection is expected to leave the dead server with a failcount of 1 and
            // take it out of use.
            Assert.Equal(1, dead.Failcount);
            Assert.False(dead.UseServer());
        }

        [Fact]
        public void AllServersDownOrNoneListedComesBackAsAnError()
        {
            ServerSettings settings = StandIn.Reset(StandIn.DeadPort());
            Account account = StandIn.NewAccount();

            Assert.False(account.ChangePassword("newpass1"));
            Assert.True(StandIn.Logged("ServerDownException"));
            // Every listed server is expected to have been tried exactly once before giving up.
            Assert.All(settings.Servers, server => Assert.Equal(1, server.Failcount));

            // With the list emptied, the error changes from ServerDownException to
            // MessagingServerNotFoundException.
            settings.Servers.Clear();
            Assert.False(account.ChangePassword("newpass1"));
            Assert.True(StandIn.Logged("MessagingServerNotFoundException"));
        }
    }
}

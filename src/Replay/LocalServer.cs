/*
 * Declares an empty class in the replay namespace, with no members.
 */
using System.Net.Sockets;


namespace Elrevex.Replay
{
    class LocalServer 
    {

    }
}

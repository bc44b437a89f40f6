/*
 * Checks that the generated protobuf message types belong to the file descriptors held by their
 * reflection classes, and that a pilot request and a pilot response survive a round trip through
 * their binary form using the typed parser and the descriptor's untyped parser.
 */
using Google.Protobuf;
using Xunit;
using ZalmeNo.Internal.Proto.Stellar;

namespace Tests
{
    public class SchemaTests
    {
        [Fact]
        public void HeldReflectionHoldersParseTheGeneratedMessages()
        {
            // Assert.Same requires the very same descriptor instance, not merely an equal one.
            Assert.Same(StellarGameReflection.Descriptor, PClientRequest.Descriptor.File);
            Assert.Same(StellarPilotReflection.Descriptor, PPilotGameResponse.Descriptor.File);

            var request = new PClientRequest { Trx = ByteString.CopyFromUtf8("t"), Module = PModule.PGamesPilot, Pilot = new PPilotGameRequest { StateInfo = true } };
            var parsed = PClientRequest.Parser.ParseFrom(request.ToByteArray());
            Assert.Equal(request, parsed);

            var response = new PPilotGameResponse { Status = PPilotStatus.StateNotReady, State = new PPilotState { GameState = PEventGameState.Flight, Value = 250 } };
            // The descriptor's parser returns a general message, so the result is cast back to the
            // concrete type.
            var parsedResponse = (PPilotGameResponse)PPilotGameResponse.Descriptor.Parser.ParseFrom(response.ToByteArray());
            Assert.Equal(PPilotStatus.StateNotReady, parsedResponse.Status);
            Assert.Equal(250ul, parsedResponse.State.Value);
        }
    }
}

// Stands in for the TNet SDK: the game names its namespace (`using TNetSdk;`) and uses none of its types.
namespace TNetSdk { }

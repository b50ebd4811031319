using UnityEngine;
using Xunit;

public class SceneFlowTests : GameTest
{
	[Fact]
	public void ChangingToTheSceneShownResetsItInPlace()
	{
		StartGame();
		GameObject rock = Make( "Rock", typeof( ResetPosition ) );
		rock.transform.position = new Vector3( 1, 2, 3 );
		Host.Step();
		rock.transform.position = new Vector3( 50, 0, 0 );

		Scene.ChangeScene( "main" );
		Host.Step();

		Assert.Equal( "main", Application.loadedLevelName );
		Assert.Equal( new Vector3( 1, 2, 3 ), rock.transform.position );
	}
}

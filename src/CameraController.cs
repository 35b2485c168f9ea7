/*
 * Moves the main camera each LateUpdate toward a target pose set by the current viewport mode,
 * easing position and rotation with Lerp at that mode's damping rate. The mode changes through
 * trigger callbacks (EnterViewport and ExitViewport), pinch zoom (OnEnlarge) and multiball
 * (SetViewportToFulling). Most enter handlers switch only from Floating, and each exit handler
 * returns only to Floating, so special views do not stack and none of them replaces Fulling. Awake
 * caches the ball, the camera and the per-mode rotations, then Reset picks the starting target and
 * the saved viewport.
 */
using UnityEngine;

public class CameraController : Singleton<CameraController>
{
    public Transform CameraTransform
    {
        get { return cameraTransform; }
    }

	public Viewport viewport;

	Transform ball;
	Transform cameraTransform;
	
	// floating view
	public Vector3 fullingPosition = new Vector3(-0.1f, -2.4f, 8.8f);
	public float fullingXRotation = 345;
	Quaternion fullingRotation;

	public float floatingXRotation = 340;
	public Vector3 floatingBase = new Vector3(0f, -2.5f, 7f);
	Vector3 floatingOffset = Vector3.zero;

	public float floatingViewDamping = 3;
	/// <summary>
	/// Largest x and y camera shift in Floating, reached when the ball sits at floatingMaxOffset.
	/// </summary>
	public Vector3 floatingZoom = new Vector3(0.4f, 0.8f, 0.5f);
    /// <summary>
    /// Must be non-zero on x and y because FloatingView divides by it; it has no initializer, so
    /// its value comes from the inspector.
    /// </summary>
    public Vector3 floatingMaxOffset;
	Quaternion floatingRotation;
	
	Vector3 direction;
	Vector3 newPosition;
	
	// shooting view
	public float shootingViewDamping = 4;
	public Vector3 shootingOffset = new Vector3(0.86f, -1.8f, 5);
	public float shootingXRotation = 330;
	Quaternion shootingRotation;

	// following view
	public float followingViewDamping = 6;
	public Vector3 followingOffset = new Vector3(-0.8f, -4f, 5);
	public float followingXRotation = 330;
	Quaternion followingRotation;

	// thrilling view
	public float thrillingViewDamping = 6;
	/// <summary>
	/// Index 0 is used when the ball is at x &gt; 0 and index 1 otherwise, so two entries are
	/// needed.
	/// </summary>
	public Vector3[] thrillingOffset = new Vector3[2] {new Vector3(-1.3f, -1f, 7), new Vector3(1.4f, -1f, 7)};
	public float thrillingXRotation = 325;
	Quaternion thrillingRotation;

	// start firing view 
	public float firingViewDamping = 8;
	public Vector3 firingPosition = new Vector3(2.7f, -0.2f, 3.5f);
	/// <summary>
	/// A fixed pose with no inspector angle, unlike the other modes.
	/// </summary>
	Quaternion firingRotation = Quaternion.Euler(344, 215, -80);

	// tiger view
	public Transform tiger;
	public float tigeringViewDamping = 5;
	public Vector3 tigeringOffset = new Vector3(0, -4.5f, 5);
	public float tigerXRotation = 315;
	Quaternion tigeringRotation;

	// tree view
	public Transform tree;
	public float treeViewDamping = 8;
	public Vector3 treeOffset = new Vector3(0, 0f, 3f);
	public float treeXRotation = 330;
	Quaternion treeRotation;

    Vector3 ballInitPos;

	/// <summary>
	/// Needs the BallController singleton and a camera tagged MainCamera to exist already.
	/// Rotations are built only once here, so later edits to the XRotation fields have no effect;
	/// each uses y 180, which turns the camera to face along negative z.
	/// </summary>
	public override void Awake()
    {
        base.Awake();

        ball = Singleton<BallController>.Instance.Ball.transform;
        ballInitPos = ball.position;

        // Floating z is floatingBase.z plus the ball's starting z; only x and y follow the ball
        // afterwards.
        floatingOffset.z = ballInitPos.z;
        cameraTransform = Camera.main.transform;

        fullingRotation = Quaternion.Euler(fullingXRotation, 180, 0);
        floatingRotation = Quaternion.Euler(floatingXRotation, 180, 0);
        shootingRotation = Quaternion.Euler(shootingXRotation, 180, 0);
		followingRotation = Quaternion.Euler(followingXRotation, 180, 0);
        thrillingRotation = Quaternion.Euler(thrillingXRotation, 180, 0);
        tigeringRotation = Quaternion.Euler(tigerXRotation, 180, 0);
        treeRotation = Quaternion.Euler(treeXRotation, 180, 0);

        Reset();
	}

    /// <summary>
    /// Only with at most one ball does it retarget the camera and restore the globally saved
    /// viewport; with more balls, both stay as they are.
    /// </summary>
    public void Reset()
    {
        // following first ball at the begining of game
        if (Singleton<BallController>.Instance.Num <= 1)
        {
            ball = Singleton<BallController>.Instance.GetTargetToFollow();
            viewport = SceneData.GetViewportGlobal();
        }
    }
	
    /// <summary>
    /// called on resume
    /// </summary>
	public void Resume()
    {
        // follow
        if (Singleton<BallController>.Instance.Num <= 1)
        {
            // Follows the same one-ball rule as Reset, but keeps the viewport.
            ball = Singleton<BallController>.Instance.GetTargetToFollow();
            Debuger.Log("camera following target : " + ball.tag);
        }
    }

	/// <summary>
	/// Does not save to the global viewport, so a later Reset restores the player's saved choice.
	/// </summary>
	public void SetViewportToFulling()
    {
		if (viewport != Viewport.Fulling)
        {
			viewport = Viewport.Fulling;
			Debuger.Log("set viewport to fulling because of multiball");
		}
	}

    /// <summary>
    /// LateUpdate runs after all Update calls this frame, so the camera uses the ball's latest
    /// position.
    /// </summary>
    void LateUpdate()
    {
        ViewportSwitch();
    }

    void ViewportSwitch()
    {		
        switch (viewport)
        {
            case Viewport.Floating: FloatingView(); break;
            case Viewport.Shooting: ShootingView(); break;
            case Viewport.Following: FollowingView(); break;
            case Viewport.Thrilling: ThrillingView(); break;
            case Viewport.Fulling: FullingView(); break;
            case Viewport.Firing: FiringView(); break;
            case Viewport.Tigering: TigeringView(); break;
            case Viewport.Tree: TreeView(); break;
        }
	}
    
    // event trigger
    public void EnterViewport(Viewport target)
    {
        // Floating and Fulling have no case here, so passing them does nothing; each handler
        // decides whether the current mode may be replaced.
        switch (target)
        {
            case Viewport.Shooting: OnShootingEnter(); break;
            case Viewport.Following: OnFollowingEnter(); break;
            case Viewport.Thrilling: OnThrillingEnter(); break;
            case Viewport.Firing: OnFiringEnter(); break;
            case Viewport.Tigering: OnTigeringEnter(); break;
            case Viewport.Tree: OnTreeEnter(); break;
        }
    }
    
    public void ExitViewport(Viewport target)
    {
        // An exit returns to Floating only if that same mode is still active, so leaving a trigger
        // after Fulling took over changes nothing.
        switch (target)
        {
            case Viewport.Shooting: OnShootingExit(); break;
            case Viewport.Following: OnFollowingExit(); break;
            case Viewport.Thrilling: OnThrillingExit(); break;
            case Viewport.Firing: OnFiringExit(); break;
            case Viewport.Tigering: OnTigeringExit(); break;
            case Viewport.Tree: OnTreeExit(); break;
        }
    }

    void ShootingView()
    {
        // Every view method skips while paused, which leaves the camera where it is.
        if (GameController.IsPause) return;

        newPosition = ball.position + shootingOffset;
        // Lerp with t = deltaTime × damping closes a fixed fraction of the gap each frame. At 60
        // fps and damping 4 that is about 6.7%, so the camera slows as it nears the target. t is
        // clamped to 1, so a long frame snaps the camera onto the target.
        cameraTransform.rotation = Quaternion.Lerp(cameraTransform.rotation, shootingRotation, Time.deltaTime * shootingViewDamping);
        cameraTransform.position = Vector3.Lerp(cameraTransform.position, newPosition, Time.deltaTime * shootingViewDamping);
    }

    void FullingView()
    {
        if (GameController.IsPause) return;

        // Fulling reuses floatingViewDamping because it has no damping field of its own.
        cameraTransform.rotation = Quaternion.Lerp(cameraTransform.rotation, fullingRotation, Time.deltaTime * floatingViewDamping);
        cameraTransform.position = Vector3.Lerp(cameraTransform.position, fullingPosition, Time.deltaTime * floatingViewDamping);
    }
	
    void FloatingView()
    {
        if (GameController.IsPause) return;

        // Camera x and y shift in proportion to ball x and y: with zoom 0.4 and max offset 2, a
        // ball at x = 1 moves the camera 0.2. The shift is not clamped.
        floatingOffset.x = floatingZoom.x * ball.position.x / floatingMaxOffset.x;
        floatingOffset.y = floatingZoom.y * ball.position.y / floatingMaxOffset.y;
        newPosition = floatingBase + floatingOffset;

        cameraTransform.rotation = Quaternion.Lerp(cameraTransform.rotation, floatingRotation, Time.deltaTime * floatingViewDamping);
        cameraTransform.position = Vector3.Lerp(cameraTransform.position, newPosition, Time.deltaTime * floatingViewDamping);
    }

    void FollowingView()
    {
        if (GameController.IsPause) return;

        newPosition = ball.position + followingOffset;
        cameraTransform.rotation = Quaternion.Lerp(cameraTransform.rotation, followingRotation, Time.deltaTime * followingViewDamping);
        cameraTransform.position = Vector3.Lerp(cameraTransform.position, newPosition, Time.deltaTime * followingViewDamping);
    }
    
    void ThrillingView()
    {
        if (GameController.IsPause) return;

        // A ball exactly at x = 0 uses index 1.
        if (ball.position.x > 0)
        {
		    newPosition = ball.position + thrillingOffset[0];
		}
        else
        {
			newPosition = ball.position + thrillingOffset[1];
		}

        cameraTransform.rotation = Quaternion.Lerp(cameraTransform.rotation, thrillingRotation, Time.deltaTime * thrillingViewDamping);
        cameraTransform.position = Vector3.Lerp(cameraTransform.position, newPosition, Time.deltaTime * thrillingViewDamping);
    }

    void FiringView()
    {
        if (GameController.IsPause) return;

        // Firing eases to a fixed pose regardless of the ball.
        newPosition = firingPosition;
        cameraTransform.rotation = Quaternion.Lerp(cameraTransform.rotation, firingRotation, Time.deltaTime * firingViewDamping);
        cameraTransform.position = Vector3.Lerp(cameraTransform.position, newPosition, Time.deltaTime * firingViewDamping);
    }

    void TreeView()
    {
        if (GameController.IsPause) return;

        // Tree and Tigering track their own transforms, which must be assigned for these modes to
        // run.
        newPosition = tree.position + treeOffset;
        cameraTransform.rotation = Quaternion.Lerp(cameraTransform.rotation, treeRotation, Time.deltaTime * treeViewDamping);
        cameraTransform.position = Vector3.Lerp(cameraTransform.position, newPosition, Time.deltaTime * treeViewDamping);
    }

    void TigeringView()
    {
        if (GameController.IsPause) return;

        newPosition = tiger.position + tigeringOffset;
        cameraTransform.rotation = Quaternion.Lerp(cameraTransform.rotation, tigeringRotation, Time.deltaTime * tigeringViewDamping);
        cameraTransform.position = Vector3.Lerp(cameraTransform.position, newPosition, Time.deltaTime * tigeringViewDamping);
    }

	/// <summary>
	/// Any non-Fulling view switches to Fulling. Fulling returns to Floating only with at most one
	/// ball and otherwise stays. The result is saved globally for Reset to restore.
	/// </summary>
	public void OnEnlarge()
    {
		if (viewport == Viewport.Fulling)
        {
            if (Singleton<BallController>.Instance.Num <= 1)
            {
                viewport = Viewport.Floating;
            }
		}
        else
        {
			viewport = Viewport.Fulling;
		}

        SceneData.SetViewportGlobal(viewport);
	}

	void OnFloatingEnter()
    {
        if (viewport != Viewport.Fulling)
        {
			viewport = Viewport.Floating;
		}
	}

    /// <summary>
    /// Unlike the other enter handlers, Shooting can replace any mode except Fulling, including
    /// Following or Thrilling.
    /// </summary>
    void OnShootingEnter()
    {
        if (viewport != Viewport.Fulling)
        {
			viewport = Viewport.Shooting;
		}
	}

	void OnShootingExit()
    {
        if (viewport == Viewport.Shooting)
        {
			viewport = Viewport.Floating;
		}
	}

    void OnFollowingEnter()
    {
        // Following, Thrilling, Firing, Tigering and Tree start only from Floating, so none of
        // them can preempt another.
        if (viewport == Viewport.Floating)
        {
			viewport = Viewport.Following;
		}
	}

	void OnFollowingExit()
    {
        if (viewport == Viewport.Following)
        {
			viewport = Viewport.Floating;
		}
	}

    void OnThrillingEnter()
    {
        if (viewport == Viewport.Floating)
        {
			viewport = Viewport.Thrilling;
		}
	}

    void OnThrillingExit()
    {
        if (viewport == Viewport.Thrilling)
        {
			viewport = Viewport.Floating;
		}
	}

	void OnFiringEnter()
    {
        if (viewport == Viewport.Floating)
        {
			viewport = Viewport.Firing;
		}
	}

	void OnFiringExit()
    {
        if (viewport == Viewport.Firing)
        {
			viewport = Viewport.Floating;
		}
	}

    void OnTigeringEnter()
    {
        if (viewport == Viewport.Floating)
        {
            viewport = Viewport.Tigering;
        }
    }

    void OnTigeringExit()
    {
        if (viewport == Viewport.Tigering)
        {
            viewport = Viewport.Floating;
        }
    }

	void OnTreeEnter()
    {
        if (viewport == Viewport.Floating)
        {
			viewport = Viewport.Tree;
		}
	}

	void OnTreeExit()
    {
        if (viewport == Viewport.Tree)
        {
			viewport = Viewport.Floating;
		}
	}
}

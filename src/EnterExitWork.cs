/*
 * Holds an inside flag that Enter sets and Exit clears, read through isEnter; OnEnable resets the
 * flag and registers the component with InvertroyManager.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EnterExitWork: MonoBehaviour
{
	private bool _isInThis;
	private RectTransform myTransform;

	protected void OnEnable()
	{
		_isInThis = false;
		InvertroyManager.enterExitWork = this;
	}

	private void Awake()
	{
	}

	public void Enter()
	{
		_isInThis = true;
	}

	public void Exit()
	{
		_isInThis = false;
	}

	public bool isEnter()
	{
		return _isInThis;
	}

	public void Up()
	{
	}

	protected void OnDisable()
	{
	}
}

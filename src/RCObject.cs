/// <summary>
/// A loaded asset and the count of its users.
/// </summary>
public class RCObject<T>
{
	private T mObject;
	private int mReferenceCount;

	public RCObject(T pObject)
	{
		mObject = pObject;
		mReferenceCount = 0;
	}

	public T ObjectEntity
	{
		get
		{
			return mObject;
		}
	}

	public void Reference()
	{
		++mReferenceCount;
	}

	public void Unreference()
	{
		if (mReferenceCount > 0)
		{
			--mReferenceCount;
		}
	}

	public bool hasReferences
	{
		get
		{
			return mReferenceCount > 0;
		}
	}
}

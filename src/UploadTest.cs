/*
 * Unity test screen for the App42 upload service. Start creates the service API and a FileResponse
 * with no-op actions. OnGUI shows the response text and fetches a file by name when a button is
 * pressed.
 */
using UnityEngine;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;

//Additional classes
using com.shephertz.app42.paas.sdk.csharp.upload;
using AssemblyCSharp;

public class UploadTest : MonoBehaviour
{
    ServiceAPI sp;
    UploadService uploadService;
    private Constant cons = new Constant();

    
    public string success;
    public string box;
    
    public string fileName = "config";
    public int max = 2;
    public int offSet = 1;

    private PrisaLin.FileResponse callBack;

    // Use this for initialization
    void Start()
    {
        sp = new ServiceAPI(cons.apiKey, cons.secretKey);
        // The ResourcesManager is built on a CoroutineEngine added to this same GameObject.
        callBack = new PrisaLin.FileResponse(
            (string a) => {},
            (Dictionary<string, object> a) => {},
            new Common.ResourcesManager(gameObject.AddComponent<Common.CoroutineEngine>())
        );
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnGUI()
    {
        // Refreshes the text only during the first second of each two-second cycle. At 4.2 s, 4.2
        // % 2 = 0.2, so it refreshes; at 5.4 s the remainder is 1.4, so it does not.
        if (Time.time % 2 < 1)
        {
            success = callBack.getResult();
        }

        GUI.TextArea(new Rect(10, 5, 1000, 175), success);

        if (GUI.Button(new Rect(50, 200, 200, 30), "Load JsonDoc"))
        {
            // A new UploadService is built on every click.
            uploadService = sp.BuildUploadService();
            uploadService.GetFileByName(fileName, callBack);
        }
        if (GUI.Button(new Rect(680, 300, 200, 30), "InsertJsonWithGeoTag"))
        {
        }
        if (GUI.Button(new Rect(890, 300, 200, 30), "FindDocumentsByLocation"))
        {
        }
        if (GUI.Button(new Rect(50, 350, 200, 30), "FindAllDocumentsSelectKeys"))
        {
        }
    }

}

<%@ Page Language="C#" %>
<%@ Import Namespace="QCHAT_Code" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>QCHAT</title></head>
<body>
<p><%= dbclass.checkmoneysm(Request.QueryString["code"]) %></p>
<p><%= dbclass.checkmoney(Request.QueryString["code"]) %></p>
</body>
</html>

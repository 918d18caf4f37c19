<?xml version="1.0" encoding="utf-8"?>
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8"/>
  <xsl:template match="/*">
    <html>
      <head>
        <title>封面</title>
        <script type="text/javascript">
          function hasSeal() { return document.getElementById("seal").innerHTML != ""; }
          function seal() { document.getElementById("seal").innerHTML = "（已签章）"; }
        </script>
      </head>
      <body>
        <h2>封面</h2>
        <p>项目名称：<xsl:value-of select="招标人/项目名称"/></p>
        <p>招标人：<xsl:value-of select="招标人/招标人名称"/></p>
        <p>签章：<span id="seal"></span><button onclick="seal()">签章</button></p>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
